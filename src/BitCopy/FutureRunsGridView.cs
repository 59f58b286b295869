/*
 * Shows upcoming scheduled copy runs in a grid, with one row per FutureRun stored in the row's
 * Tag. BuildColumns creates six columns and records their indexes in fields that filling,
 * selecting, layout and sorting all read, so it has to run before any rows are loaded. LoadRuns
 * clears the grid, asks CopyScheduler for upcoming runs and adds each one through AddRun and
 * FillRow, then selects the first row. RefreshLayout sets five columns to measured text widths and
 * gives the path column whatever width is left. Double-clicking a run opens its target's schedule
 * in the main form.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Support;
using App.Binding;
using Localization;

namespace BitCopy
{
    public class FutureRunsGridView : BetterGridView
    {
        /// <summary>
        /// Column indexes returned by the add helpers in BuildColumns; until that runs they all
        /// stay 0.
        /// </summary>
        private Int32 RunTimeColumn;
        private Int32 PathColumn;
        private Int32 WakeColumn;
        private Int32 FrequencyColumn;
        private Int32 ModeColumn;
        private Int32 VerifyColumn;

        public FutureRunsGridView()
        {
            this.InitializeComponent();
        }

        private void InitializeComponent()
        {
            ((System.ComponentModel.ISupportInitialize)this).BeginInit();
            this.SuspendLayout();
            // 
            // FutureRunsGridView
            // 
            ((System.ComponentModel.ISupportInitialize)this).EndInit();
            this.ResumeLayout(false);
        }
        private Int32 getRunTimeColumn()
        {
            return this.RunTimeColumn;
        }

        internal void BuildColumns()
        {
            // The path column is sized to fill the leftover width in RefreshLayout, so a
            // horizontal scrollbar is not needed.
            this.HorizontalScrollBar.Visible = false;

            // Rows are cleared before columns so BuildColumns can run again, and the index fields
            // are then reassigned in the order run time 0 through verify 5.
            this.Rows.Clear();
            this.Columns.Clear();

            // 0
            this.RunTimeColumn = this.AddSizedTextColumn(StringTable.irl(), 110);
            this.SetColumnToolTip(this.RunTimeColumn, StringTable.irm());
            this.SetColumnAutoSizeFlag(this.RunTimeColumn, false);

            // 1
            this.PathColumn = this.AddSizedTextColumn(StringTable.irn(), 100);
            // The path tooltip places this grid's Caption between two table strings.
            this.SetColumnToolTip(this.PathColumn, StringTable.iro() + this.Caption() + Environment.NewLine + StringTable.irp());
            this.Columns[this.PathColumn].MinimumWidth = 100;
            // The path column is the only one registered for filtering.
            this.AddFilterColumn(this.PathColumn);

            // 2
            this.WakeColumn = this.AddCheckBoxColumnWithWidth(StringTable.gtb(), 70);
            this.SetColumnToolTip(this.WakeColumn, StringTable.irq());
            this.SetColumnAutoSizeFlag(this.WakeColumn, false);

            // 3
            this.FrequencyColumn = this.AddSizedTextColumn(StringTable.irr(), 80);
            this.SetColumnToolTip(this.FrequencyColumn, StringTable.irs());
            this.SetColumnAutoSizeFlag(this.FrequencyColumn, false);

            // 4
            this.ModeColumn = this.AddAlignedTextColumn(StringTable.irt(), 70, DataGridViewContentAlignment.MiddleLeft);
            this.SetColumnToolTip(this.ModeColumn, StringTable.iru());

            // 5
            this.VerifyColumn = this.AddCheckBoxColumnFixed(StringTable.gug(), 60, true);
            this.SetColumnToolTip(this.VerifyColumn, StringTable.irv());

            // finalize
            this.SetSearchEnabled(true);
            // The widths passed to the add helpers are only starting values; RefreshLayout
            // replaces them with measured widths once the control has a nonzero width.
            this.RefreshLayout();
        }

        internal void ReloadRows()
        {
            // Only turns search off; the rows are left as they are.
            this.SetSearchEnabled(false);
        }

        internal void LoadRuns(Boolean reload = false)
        {
            this.Rows.Clear();


            // The busy scope must be closed by End after loading; an exception thrown inside the
            // loop skips that call.
            BusyScope f = new BusyScope(this.FindForm(), false);

            // Runs come from a 64-day window with a limit of 2000. Each one is added with
            // selectFirstRow false, so selection happens once after the loop.
            foreach (FutureRun j in CopyScheduler.GetUpcomingRuns(TimeSpan.FromDays(64), 2000))
            {
                this.AddRun(j, false);
            }

            // On an empty result the bounds check in SelectRow makes this do nothing.
            this.SelectRow(0);

            f.End();
        }

        internal void AddRun(FutureRun job, Boolean selectFirstRow = false)
        {
            Int32 idx = this.Rows.Add();
            this.Rows[idx].Tag = job;

            this.FillRow(idx);

            if (selectFirstRow) this.SelectRow(0);
        }

        /// <summary>
        /// Rebuilds every cell from the row's Tag; index -1 or a Tag that is not a FutureRun leaves
        /// the row unchanged.
        /// </summary>
        internal void FillRow(Int32 rowIndex)
        {
            if (rowIndex > -1)
            {
                if (this.Rows[rowIndex].Tag is FutureRun run)
                {
                    this.SetCellText(rowIndex, this.RunTimeColumn, TimeHelper.FormatForDisplay(run.RunTime));
                    // The long-form time tooltip is only set while tracing is on.
                    if (CopyScheduler.IsTracing) this.Rows[rowIndex].Cells[this.RunTimeColumn].ToolTipText = TimeHelper.ToLongText(run.RunTime);

                    this.SetCellText(rowIndex, this.PathColumn, run.DisplayPath);

                    this.SetCellBool(rowIndex, this.WakeColumn, run.WakeToRun);

                    this.SetCellText(rowIndex, this.FrequencyColumn, run.FrequencyText);

                    this.SetCellText(rowIndex, this.ModeColumn, CopyModeExtensions.GetCopyModeLabel(run.CopyMode));

                    this.SetCellBool(rowIndex, this.VerifyColumn, run.Verify);
                }
            }
        }


        #region Public functions

        /// <summary>
        /// Out-of-range indexes and rows without a FutureRun tag are ignored. Otherwise the row is
        /// selected, the current cell moves to the run-time column, and selection-changed handling
        /// is raised directly.
        /// </summary>
        internal void SelectRow(Int32 rowIndex)
        {
            if (rowIndex >= 0 && rowIndex < this.RowCount)
            {
                DataGridViewRow row = this.Rows[rowIndex];

                if (row.Tag is FutureRun)
                {
                    row.Selected = true;
                    this.CurrentCell = row.Cells[this.getRunTimeColumn()];

                    this.OnSelectionChanged(new EventArgs());
                }
            }
        }

        #endregion


        #region Public functions
        /// <summary>
        /// Returns early before columns exist or while the client width is 0, such as before the
        /// control is laid out.
        /// </summary>
        internal override void RefreshLayout()
        {
            if (this.Columns.Count == 0) return;

            Int32 w = this.ClientRectangle.Width;
            if (w == 0) return;

            Int32 colTotal = 0;

            Int32 w1 = 0, w2 = 0, w3 = 0, w4 = 0, w5 = 0;

            using (var graphics = this.CreateGraphics())
            {
                w1 = this.MeasureTextWidth(graphics, StringTable.irw());
                w2 = this.MeasureTextWidth(graphics, StringTable.irx());
                w3 = this.MeasureTextWidth(graphics, StringTable.iry());
                w4 = this.MeasureTextWidth(graphics, StringTable.irz());
                w5 = this.MeasureTextWidth(graphics, StringTable.isa());
            }


            // Each assignment yields the width it sets, and that width is added to colTotal for
            // the five fixed columns.
            colTotal += this.Columns[this.RunTimeColumn].Width = w1;
            colTotal += this.Columns[this.WakeColumn].Width = w2;
            colTotal += this.Columns[this.FrequencyColumn].Width = w3;
            colTotal += this.Columns[this.VerifyColumn].Width = w4;
            colTotal += this.Columns[this.ModeColumn].Width = w5;

            VScrollBar verticalScrollBar = this.Controls.OfType<VScrollBar>().First();
            Boolean isScrollbarVisible = verticalScrollBar != null && verticalScrollBar.Visible;

            // Take a client width of 800, fixed columns totalling 500, a visible 17-pixel
            // scrollbar and 6 columns: 800 - 500 - 17 - 6 + 4 gives a path column of 281.
            Int32 remainingWidth = w - colTotal - (isScrollbarVisible ? SystemInformation.VerticalScrollBarWidth : 0) - this.Columns.Count + 4;
            this.Columns[this.PathColumn].Width = remainingWidth;
        }

        #endregion

        #region DataGridView Events

        /// <summary>
        /// The flag is set only when the run's TargetId is found in the copy registry and its
        /// schedule is shown. Header clicks, untagged rows and unknown targets produce a beep
        /// instead.
        /// </summary>
        protected override void OnCellDoubleClick(DataGridViewCellEventArgs e)
        {
            Boolean scheduleOpenRequestedIfSubscheduleWasEditedFromDetailsView = false;

            if (e.RowIndex >= 0)
            {
                if (this.Rows[e.RowIndex].Tag is FutureRun run)
                {
                    if (CopyScheduler.CopyRegistry.FindEntryByName(run.TargetId) != null)
                    {
                        MainForm.Instance.ShowNodeSchedule(run.TargetId);
                        scheduleOpenRequestedIfSubscheduleWasEditedFromDetailsView = true;
                    }
                }
            }

            if (!scheduleOpenRequestedIfSubscheduleWasEditedFromDetailsView) CopyScheduler.BeepNotice(true);
        }

        /// <summary>
        /// Cells are compared as strings. On ties outside the run-time column, the run-time text of
        /// row 2 is compared with row 1, and the result is negated when sorting ascending.
        /// </summary>
        protected override void OnSortCompare(DataGridViewSortCompareEventArgs e)
        {
            e.SortResult = String.Compare(e.CellValue1.ToString(), e.CellValue2.ToString());

            if (e.SortResult == 0 && e.Column.Index != this.RunTimeColumn)
            {
                e.SortResult = String.Compare(this[this.RunTimeColumn, e.RowIndex2].Value.ToString(), this[this.RunTimeColumn, e.RowIndex1].Value.ToString());
                if (this.SortOrder == SortOrder.Ascending) e.SortResult = -(e.SortResult);
            }

            // Handled tells the grid to use this SortResult instead of its own comparison.
            e.Handled = true;
        }

        #endregion
    }
}
