/*
 * Provides a DataGridView column whose cells draw a drive's space use as a horizontal bar with a
 * text label. The column holds an optional per-row color callback. Each cell hands the grid a
 * blank image and paints everything itself. For an AutoEntry value, the used share is filled in
 * one color and the rest in white, a label with the free and total sizes is centered on top, and
 * an outline is drawn. Any other value gets a plain fill.
 */
using App.Binding;
using Localization;
using Support;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace BitCopy
{
    public class DriveSpaceGridColumn : DataGridViewImageColumn
    {
        /// <summary>
        /// Optional per-row color for the cell fill and outline. When it is null, the grid's
        /// background color is used.
        /// </summary>
        internal
            ColorFunc ColorSource;

        public DriveSpaceGridColumn()
        {
            CellTemplate = new DriveSpaceGridCell();
            // With programmatic sort mode, clicking the header does not sort this column by
            // itself.
            SortMode = DataGridViewColumnSortMode.Programmatic;
            MinimumWidth = 100;
        }

        internal delegate Color ColorFunc(Int32 rowIndex);
    }

    public class DriveSpaceGridCell : DataGridViewImageCell
    {
        /// <summary>
        /// Shared 1×1 transparent bitmap, returned as the formatted value so the base image cell
        /// has nothing visible to draw.
        /// </summary>
        private static readonly Image emptyImage;

        static DriveSpaceGridCell()
        {
            emptyImage = new Bitmap(1, 1, PixelFormat.Format32bppArgb);
        }

        public DriveSpaceGridCell()
            : base()
        {
            ValueType = typeof(CopyItem);
        }

        protected override Object GetFormattedValue(Object value, Int32 rowIndex, ref DataGridViewCellStyle cellStyle, TypeConverter valueTypeConverter, TypeConverter formattedValueTypeConverter, DataGridViewDataErrorContexts context)
        { return emptyImage; }

        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, Int32 rowIndex, DataGridViewElementStates cellState, Object value, Object formattedValue, String errorText, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            // The base call paints everything except the content foreground, which leaves the bar
            // to the code below.
            base.Paint(graphics, clipBounds, cellBounds, rowIndex, cellState, value, formattedValue, errorText, cellStyle, advancedBorderStyle, paintParts & ~DataGridViewPaintParts.ContentForeground);

            // Any exception while painting, such as an owning column of another type, is caught
            // and ignored. Whatever was drawn before it stays as it is.
            try
            {
                DriveSpaceGridColumn column = OwningColumn as DriveSpaceGridColumn;
                Color backColor = column.ColorSource != null ? column.ColorSource(rowIndex) : DataGridView.BackgroundColor;

                if (value is AutoEntry freeSize)
                {

                    // The used fraction is 1 minus free/size. Example: a 500 GB drive with 125 GB
                    // free gives part 0.25 and part2 0.75; in a 200-pixel cell the bar is 149
                    // pixels wide and the white remainder is 50. A zero size gives an infinite or
                    // NaN fraction, which fails the part2 > 0 test, so the cell is painted all
                    // white.
                    Double part = (Double)freeSize.FreeBytes / freeSize.Size;
                    Double part2 = 1 - part;
                    if (part2 > 1)
                    { part2 = 1; }

                    if (part2 > 0)
                    {
                        using (Brush brush = new SolidBrush(Color.MediumAquamarine))
                        {
                            Rectangle fillRectangle = new Rectangle(cellBounds.X, cellBounds.Y, (Int32)Math.Round(part2 * cellBounds.Width) - 1, cellBounds.Height - 1);
                            graphics.FillRectangle(brush, fillRectangle);

                            using (Brush brush2 = new SolidBrush(Color.White))
                            {
                                Rectangle fillRectangle2 = new Rectangle(fillRectangle.Right, fillRectangle.Y, cellBounds.Right - fillRectangle.Right - 1, cellBounds.Height - 1);
                                graphics.FillRectangle(brush2, fillRectangle2);
                            }
                        }
                    }
                    else
                    {
                        using (Brush brush2 = new SolidBrush(Color.White))
                        {
                            graphics.FillRectangle(brush2, cellBounds.X, cellBounds.Y, cellBounds.Width - 1, cellBounds.Height - 1);
                        }
                    }

                    String text = String.Empty;
                    // Picks a unit suffix and its magnitude from the total size. Free and total
                    // are each divided by that magnitude and rounded to whole numbers before
                    // formatting. If no unit is found, the text stays empty and no label is drawn.
                    if (Utilities.TryTranslateToSiFormatPart(freeSize.Size, out String part3, out Int64 magnitude))
                    {
                        Double free = Math.Round((Double)freeSize.FreeBytes / magnitude);
                        Double size = Math.Round((Double)freeSize.Size / magnitude);
                        text = String.Format(StringTable.GetString363(), free, part3, size);
                    }

                    if (!TextHelper.IsNullOrEmpty(text))
                    {
                        using (Brush brush = new SolidBrush(cellStyle.ForeColor))
                        {
                            graphics.DrawString(StringTable.GetString361() + text,
                                                              cellStyle.Font, brush, cellBounds,
                                                              new StringFormat()
                                                              {
                                                                  Alignment = StringAlignment.Center,
                                                                  LineAlignment = StringAlignment.Center
                                                              });
                        }
                    }

                    // The outline uses the selection color when the cell is selected, and the row
                    // color otherwise.
                    using (Pen pen = new Pen(Selected ? InheritedStyle.SelectionBackColor : backColor))
                    {
                        graphics.DrawRectangle(pen, cellBounds.X, cellBounds.Y, cellBounds.Width - 1, cellBounds.Height - 1);
                    }
                }
                else
                {
                    // Values that are not AutoEntry, including null, get a flat fill in the row
                    // color plus an outline only when selected.
                    using (Brush brush = new SolidBrush(backColor))
                    {
                        graphics.FillRectangle(brush, cellBounds.X, cellBounds.Y, cellBounds.Width - 1, cellBounds.Height - 1);
                    }

                    if (Selected)
                    {
                        using (Pen pen = new Pen(InheritedStyle.SelectionBackColor))
                        {
                            graphics.DrawRectangle(pen, cellBounds.X, cellBounds.Y, cellBounds.Width - 1, cellBounds.Height - 1);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
