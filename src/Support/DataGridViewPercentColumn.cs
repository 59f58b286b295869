/*
 * Provides a DataGridView column that draws an integer percentage as a progress bar with a
 * centered label. Cells return a blank image to the grid and paint the bar themselves. The filled
 * part uses the configured progress bar color. The remainder uses the per-row color from
 * ColorSource, or the grid background. Selected cells get an outline, and values that are not
 * Int32 are painted as a flat fill.
 */
using Localization;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace Support
{
    class PercentGridColumn : DataGridViewImageColumn
    {
        /// <summary>
        /// Optional per-row background callback. When it is null, cells fall back to the grid's
        /// background color.
        /// </summary>
        internal ColorFunc ColorSource;

        internal PercentGridColumn()
        {
            CellTemplate = new PercentGridCell();
            SortMode = DataGridViewColumnSortMode.Programmatic;
        }

        internal delegate Color ColorFunc(Int32 rowIndex);
    }

    class PercentGridCell : DataGridViewImageCell
    {
        /// <summary>
        /// Shared 1×1 transparent bitmap, handed back as the formatted value so the base image cell
        /// draws nothing visible.
        /// </summary>
        private static readonly Image emptyImage;

        static PercentGridCell()
        {
            emptyImage = new Bitmap(1, 1, PixelFormat.Format32bppArgb);
        }

        public PercentGridCell()
            : base()
        {
            ValueType = typeof(Int32);
        }

        protected override Object GetFormattedValue(Object value, Int32 rowIndex, ref DataGridViewCellStyle cellStyle, TypeConverter valueTypeConverter, TypeConverter formattedValueTypeConverter, DataGridViewDataErrorContexts context)
        { return emptyImage; }

        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, Int32 rowIndex, DataGridViewElementStates cellState, Object value, Object formattedValue, String errorText, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            // The base paint skips the content foreground, so only the background, border and
            // selection are drawn here.
            base.Paint(graphics, clipBounds, cellBounds, rowIndex, cellState, value, formattedValue, errorText, cellStyle, advancedBorderStyle, paintParts & ~DataGridViewPaintParts.ContentForeground);

            // Painting errors, such as an owning column of another type, are caught and dropped
            // without any redraw.
            try
            {
                PercentGridColumn column = OwningColumn as PercentGridColumn;
                Color backColor = column.ColorSource != null ? column.ColorSource(rowIndex) : DataGridView.BackgroundColor;

                if (value is Int32 integer)
                {

                    // Values above 100 are clamped to a full bar. Zero or negative values fail the
                    // part > 0 test and get the background only. Example: 37 in a 150-pixel cell
                    // fills (Int32)55.5 = 55 pixels, and the remaining 95 get the row color.
                    Single part = integer / 100f;
                    if (part > 1)
                    { part = 1; }

                    if (part > 0)
                    {
                        using (Brush brush = new SolidBrush(CopyScheduler.Config.ProgressBarColor.Value))
                        {
                            Rectangle fillRectangle = new Rectangle(cellBounds.X, cellBounds.Y, (Int32)(part * cellBounds.Width), cellBounds.Height);
                            graphics.FillRectangle(brush, fillRectangle);

                            using (Brush brush2 = new SolidBrush(backColor))
                            {
                                Rectangle fillRectangle2 = new Rectangle(fillRectangle.Right, fillRectangle.Y, cellBounds.Right - fillRectangle.Right, cellBounds.Height);
                                graphics.FillRectangle(brush2, fillRectangle2);
                            }
                        }
                    }
                    else
                    {
                        using (Brush brush2 = new SolidBrush(backColor))
                        {
                            graphics.FillRectangle(brush2, cellBounds.X, cellBounds.Y, cellBounds.Width, cellBounds.Height);
                        }
                    }

                    using (Brush brush = new SolidBrush(cellStyle.ForeColor))
                    {
                        // The label is built from the clamped fraction, so 150 reads as 100. The
                        // prefix and suffix come from the string table.
                        graphics.DrawString(StringTable.GetString361() + ((Int32)(part * 100)).ToString() + StringTable.GetString362(),
                                                          cellStyle.Font, brush, cellBounds,
                                                          new StringFormat()
                                                          {
                                                              Alignment = StringAlignment.Center,
                                                              LineAlignment = StringAlignment.Center
                                                          });
                    }

                    if (Selected)
                    {
                        using (Pen pen = new Pen(InheritedStyle.SelectionBackColor))
                        {
                            graphics.DrawRectangle(pen, cellBounds.X, cellBounds.Y, cellBounds.Width - 1, cellBounds.Height - 1);
                        }
                    }
                }
                else
                {
                    // Values that are not integers, including null, get a single fill: the
                    // selection color when selected, the row color otherwise.
                    using (Brush brush = new SolidBrush(Selected ? InheritedStyle.SelectionBackColor : backColor))
                    {
                        graphics.FillRectangle(brush, cellBounds.X, cellBounds.Y, cellBounds.Width, cellBounds.Height);
                    }
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
