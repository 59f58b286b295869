using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using App.Binding;
using Localization;
using Support;

namespace BitCopy
{

    /// <summary>
    /// A GridView that represents the BitCopy journal
    /// </summary>
    public class JournalRunsGridView : BetterGridView
    {
        // Column ordinals
        private int JournalRunsColChkRestorePoint;
        private int JournalRunsColTimestamp;
        private int JournalRunsColGroup;
        private int JournalRunsColDuration;
        private int JournalRunsColTimeCopying;
        private int JournalRunsColFromTo;
        private int JournalRunsColHidden;
        private int JournalRunsColCopyMode;
        private int JournalRunsColPriority;
        private int JournalRunsColItemCount;
        private int JournalRunsColSize;
        private int JournalRunsColFileCount;
        /// <summary>
        /// The run that was last reported as selected
        /// </summary>
        private CopyItem2 lastSelectedRun;
        /// <summary>
        /// Hashset of checked runs
        /// </summary>
        internal HashSet<CopyItem2> CheckedRuns = new HashSet<CopyItem2>();
        /// <summary>
        /// True when failed runs should be shown
        /// </summary>
        private bool showFailedRuns = true;

        /// <summary>
        /// The journal runs itself
        /// </summary>
        private List<CopyItem2> currentJournalRunsData = new List<CopyItem2>();
        /// <summary>
        /// Indicies of the journal runs, for speed in obtaining rows
        /// </summary>
        private readonly Dictionary<CopyItem2, int> journalRunsIndicies = new Dictionary<CopyItem2, int>();
        /// <summary>
        /// Suppresses handling of checkbox changes while set
        /// </summary>
        private BusyFlag checkSetting = new BusyFlag();
        /// <summary>
        /// Suppresses selection notifications while set
        /// </summary>
        private BusyFlag selectionSetting = new BusyFlag();

        public JournalRunsGridView()
        {
            this.InitializeComponent();
        }

        private void InitializeComponent()
        {
            ((System.ComponentModel.ISupportInitialize)this).BeginInit();
            this.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)this).EndInit();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Raised when the set of checked runs changes
        /// </summary>
        internal event EventHandler JournalRunsSelectionChanged;

        /// <summary>
        /// Raised when another run becomes the current one
        /// </summary>
        internal event EventHandler<RunSelectedEventArgs> RunSelected;

        /// <summary>
        /// Raises the JournalRunsSelectionChanged event
        /// </summary>
        private void OnJournalRunsSelectionChanged()
        {
            if (this.JournalRunsSelectionChanged != null) {
                this.JournalRunsSelectionChanged(this, new EventArgs());
            }
        }

        /// <summary>
        /// The index of the column selected by default
        /// </summary>
        private int DefaultColumn
        {
            get { return (this.JournalRunsColTimestamp); }
        }

        /// <summary>
        /// Initializes all columns in the grid
        /// </summary>
        internal void BuildColumns()
        {
            this.HorizontalScrollBar.Visible = false;
            // Values are supplied on demand through OnCellValueNeeded from currentJournalRunsData,
            // rather than being stored in the cells.
            this.VirtualMode = true;

            this.Rows.Clear();
            this.Columns.Clear();

            // Checkbox
            this.AddSelectionColumn();

            // When
            this.JournalRunsColTimestamp = this.AddSizedTextColumn(StringTable.lgColTime(), 200);
            this.SetColumnToolTip(this.JournalRunsColTimestamp, StringTable.sgColTimeLbl());

            // Group
            if (CopyScheduler.IsTracing) {
                // This column is added only while tracing. Otherwise its ordinal stays 0, the same
                // as the checkbox column, so every use checks IsTracing first.
                this.JournalRunsColGroup = this.AddCheckBoxColumnWithWidth(StringTable.lgColGroup(), 60);
                this.SetColumnToolTip(this.JournalRunsColGroup, StringTable.sgColGroupLbl());
            }

            // Duration
            this.JournalRunsColDuration = this.AddCheckBoxColumnWithWidth(StringTable.lgColDuration(), 70);
            this.SetColumnToolTip(this.JournalRunsColDuration, StringTable.sgColDurationLbl());

            // Time Copying
            this.JournalRunsColTimeCopying = this.AddAlignedTextColumn(StringTable.lgColTimeCopying(), 200, DataGridViewContentAlignment.MiddleCenter);
            this.SetColumnToolTip(this.JournalRunsColTimeCopying, StringTable.sgColTimeCopyingLbl());

            // What
            this.JournalRunsColFromTo = this.AddSizedTextColumn(StringTable.lgColFromTo(), 100);
            // The from-to column's tooltip also mentions the filter caption and how sorting
            // behaves.
            this.SetColumnToolTip(this.JournalRunsColFromTo, StringTable.sgColFromToLbl() + this.Caption() + Environment.NewLine + StringTable.sgSortDirectionUntilFull());
            this.Columns[this.JournalRunsColFromTo].MinimumWidth = 100;
            this.AddFilterColumn(this.JournalRunsColFromTo);

            // Hidden
            this.JournalRunsColHidden = this.AddCheckBoxColumnWithWidth(StringTable.lgColHidden(), 60);
            this.SetColumnToolTip(this.JournalRunsColHidden, StringTable.sgColHiddenLbl());

            // Copy mode
            this.JournalRunsColCopyMode = this.AddSizedTextColumn(StringTable.lgColCopyMode(), 60);
            this.SetColumnToolTip(this.JournalRunsColCopyMode, StringTable.sgColCopyModeLbl());

            // Priority
            this.JournalRunsColPriority = this.AddCheckBoxColumnWithWidth(StringTable.lgColPriority(), 60);
            this.SetColumnToolTip(this.JournalRunsColPriority, StringTable.sgColPriorityLbl());

            // Items
            this.JournalRunsColItemCount = this.AddAlignedTextColumn(StringTable.lgColItemCount(), 60, DataGridViewContentAlignment.MiddleCenter);
            this.SetColumnToolTip(this.JournalRunsColItemCount, StringTable.sgColItemCountLbl());

            // Size
            this.JournalRunsColSize = this.AddAlignedTextColumn(StringTable.lgColSize(), 100, DataGridViewContentAlignment.MiddleCenter);
            this.SetColumnToolTip(this.JournalRunsColSize, StringTable.sgColSizeLbl());

            // Files
            this.JournalRunsColFileCount = this.AddAlignedTextColumn(StringTable.lgColFileCount(), 60, DataGridViewContentAlignment.MiddleCenter);
            this.SetColumnToolTip(this.JournalRunsColFileCount, StringTable.sgColFileCountLbl());

            this.SetSearchEnabled(true);
            this.RefreshLayout();
        }

        /// <summary>
        /// Adds a checkbox column for marking runs
        /// </summary>
        private void AddSelectionColumn()
        {
            this.JournalRunsColChkRestorePoint = this.AddCheckBoxColumnFixedWithTip(StringTable.gsRestorePoint(), 30, StringTable.gsRestorePointDesc(), true);
            this.SetCheckColumnVisible(false);
        }

        /// <summary>
        /// Clears the checked runs and shows or hides the checkbox column
        /// </summary>
        /// <param name="visible">True to show the checkbox column, false to hide it</param>
        internal void SetCheckColumnVisible(bool visible)
        {
            // Ticks are dropped every time the column is shown or hidden, and listeners are told
            // straight away.
            this.CheckedRuns.Clear();
            this.OnJournalRunsSelectionChanged();

            if ((this.CurrentCell != null) && (this.CurrentCell.ColumnIndex == this.JournalRunsColChkRestorePoint))
            {
                if (!visible) {
                    // The cursor cannot stay in a column that is about to be hidden, so it moves
                    // one column to the right, onto the timestamp column that follows the checkbox
                    // column.
                    this.CurrentCell = this.CurrentRow.Cells[this.CurrentCell.ColumnIndex + 1];   // Move cursor
                }
            }
            this.Columns[this.JournalRunsColChkRestorePoint].Visible = visible;
            this.RefreshLayout();
            this.Invalidate();
        }

        /// <summary>
        /// Gets the run of the current row and the column index of the currently selected cell
        /// </summary>
        private void GetCurrentCoordinates(out CopyItem2 selectedCopySet, out int columnIndex)
        {
            selectedCopySet = null;
            columnIndex = -1;
            if ((this.CurrentRow != null) && this.IsValidRow(this.CurrentRow.Index))
            {
                selectedCopySet = this.currentJournalRunsData[this.CurrentRow.Index];
                columnIndex = this.CurrentCell.ColumnIndex;
            }
        }

        /// <summary>
        /// Sets the selection to the given row in the given column
        /// </summary>
        /// <param name="selectedCopySet">The run to select. If null or not in the grid, the first visible row is selected</param>
        /// <param name="columnIndex">The column to select. If -1, the default column is used.</param>
        private void SetCurrentCoordiantes(CopyItem2 selectedCopySet, int columnIndex)
        {
            if ((selectedCopySet != null) && this.journalRunsIndicies.ContainsKey(selectedCopySet))
            {
                // Selecting with the busy flag set keeps SelectRow from resetting lastSelectedRun.
                // OnSelectionChanged then reports only if the run actually changed.
                this.selectionSetting.RunWhileBusy(() => { this.SelectRow(this.journalRunsIndicies[selectedCopySet], columnIndex); });
            } 
            else
            {
                // If the run is gone, the first visible row is selected, and this path always
                // raises OnSelectionChanged.
                this.SetSelectionToFirstVisible();
            }
        }

        /// <summary>
        /// Reloads all data in the grid into a fresh grid on screen.
        /// </summary>
        /// <param name="keepSelection">If true, method attempts to keep the current selection rather than going to the first row when present.</param>
        internal void RebuildRows(bool keepSelection)
        {
            this.SuspendDrawing();

            CopyItem2 selected;
            int column;
            this.GetCurrentCoordinates(out selected, out column);
            // A rebuild always shows failed runs again, undoing any earlier ToggleSkippedRuns.
            this.showFailedRuns = true;
            // While rows are cleared and re-added, selection changes are not reported. Reporting
            // resumes only once the index map and visibility are in place, just before the
            // selection is restored.
            this.selectionSetting.SetBusy(true);

            this.Rows.Clear();
            this.currentJournalRunsData = this.BuildJournalData();
            // Above 10,000 runs the form shows a busy indicator during the rebuild. It is stopped
            // at the end, but an exception before that point leaves it running.
            BusyScope thread = this.currentJournalRunsData.Count > 10000 ? new BusyScope(this.FindForm(), false) : null;
            
            // A column index of -1 clears any sort, since BuildJournalData returns the runs newest
            // first.
            this.SetColumnSortParams(-1, true);
            this.AddRows(this.currentJournalRunsData.Count);
            
            // The index map must exist before the selection is restored, because
            // SetCurrentCoordiantes looks the run up there.
            this.UpdateJournalIndices();
            
            // No repaint or reselect here, because this method restores the selection itself
            // afterwards.
            this.ApplyVisibility(false, false);
           
            this.RefreshLayout();
            this.selectionSetting.SetBusy(false);
            if (keepSelection) {
                this.SetCurrentCoordiantes(selected, column);
            } else {
                this.SetSelectionToFirstVisible();
            }

            if (thread != null) {
                thread.End();
            }

            this.ResumeDrawing(false);
        }

        /// <summary>
        /// Calculates the number of visible rows in the Journal Runs table
        /// </summary>
        internal int VisibleRowCount
        {
            get 
            {
                int toReturn = 0;
                foreach (DataGridViewRow r in this.Rows) {
                    if (r.Visible) {
                        toReturn++;
                    }
                }
                return (toReturn);
            }
        }

        /// <summary>
        /// Determines whether the given row holds a run
        /// </summary>
        /// <param name="row">The (absolute) row in the grid to check</param>
        /// <returns></returns>
        internal bool IsValidRow(int row)
        {
            return (this.ArePositionsValid(row, 0));
        }

        /// <summary>
        /// Determines whether the given row and column lie within the grid and its data
        /// </summary>
        /// <param name="row">The (absolute) row in the grid to check</param>
        /// <param name="column">The (absolute) column to check</param>
        /// <returns></returns>
        private bool ArePositionsValid(int row, int column)
        {
            return ((row < this.Rows.Count) && (row >= 0) &&
                (column < this.Columns.Count) && (column >= 0) &&
                (this.currentJournalRunsData != null) && (row < this.currentJournalRunsData.Count));
        }

        /// <summary>
        /// Populates the given row and column of the grid from the data source, if applicable
        /// </summary>
        /// <param name="e">The <see cref="System.Windows.Forms.DataGridViewCellValueEventArgs"/> instance containing the event data.</param>
        protected override void OnCellValueNeeded(DataGridViewCellValueEventArgs e)
        {
            if (!this.ArePositionsValid(e.RowIndex, e.ColumnIndex)) {
                return;
            }

            CopyItem2 r = currentJournalRunsData[e.RowIndex];
            // The timestamp is stored as a UTC file time and converted before display.
            DateTime dateOfRow = Utilities.StampToDateTime(r.TimeStamp);

            if (e.ColumnIndex == this.JournalRunsColChkRestorePoint)
            {
                // The checkbox state is taken from CheckedRuns rather than stored in the cell,
                // which suits VirtualMode.
                e.Value = CheckedRuns.Contains(r);
            }
            else if (e.ColumnIndex == this.JournalRunsColTimestamp)
            {
                e.Value = TimeHelper.FormatForDisplay(dateOfRow);
            }
            else if (CopyScheduler.IsTracing && e.ColumnIndex == this.JournalRunsColGroup)
            {
                e.Value = r.IsGroupRun();
            }
            else if (e.ColumnIndex == this.JournalRunsColDuration)
            {
                e.Value = TimeHelper.IsLongDuration(r.Duration);
            }
            else if (e.ColumnIndex == this.JournalRunsColTimeCopying)
            {
                e.Value = r.Duration;
            }
            else if (e.ColumnIndex == this.JournalRunsColFromTo)
            {
                e.Value = r.GetFromToText();
            }
            else if (e.ColumnIndex == this.JournalRunsColHidden)
            {
                e.Value = r.IsHidden;
            }
            else if (e.ColumnIndex == this.JournalRunsColCopyMode)
            {
                e.Value = CopyModeExtensions.GetCopyModeLabel(r.Mode);
            }
            else if (e.ColumnIndex == this.JournalRunsColPriority)
            {
                e.Value = r.Verify;
            }
            else if (e.ColumnIndex == this.JournalRunsColItemCount) 
            {
                e.Value = r.TotalItems;
            }
            else if (e.ColumnIndex == this.JournalRunsColSize) 
            {
                e.Value = r.TotalSize;
            }
            else if (e.ColumnIndex == this.JournalRunsColFileCount)
            {
                e.Value = r.Counters.ScannedFiles;
            }
        }

        /// <summary>
        /// Formats the displayed value of the cell in the grid
        /// </summary>
        protected override void OnCellFormatting(DataGridViewCellFormattingEventArgs e)
        {
            if (e.Value != null)
            {
                if (!ArePositionsValid(e.RowIndex, e.ColumnIndex)) {
                    return;
                }

                CopyItem2 r = this.currentJournalRunsData[e.RowIndex];
                // A failed run's colour wins over a snapshot run's colour. Any other run uses the
                // grid's back colour.
                e.CellStyle.BackColor = r.IsFailed ? CopyScheduler.Config.ErrorColor.Value : (r.Predict ? CopyScheduler.Config.DefaultBackColor : this.BackColor);

                if ((e.ColumnIndex == this.JournalRunsColTimeCopying) && (e.Value != null))
                {
                    TimeSpan timeDifference = (TimeSpan)e.Value;
                    // MinValue or a negative elapsed time marks a time not yet known and is shown
                    // blank.
                    e.Value = ((timeDifference == TimeSpan.MinValue) || (timeDifference < TimeSpan.Zero)) ? string.Empty : TimeFormatter.FormatDurationPattern(timeDifference, true);
                    e.FormattingApplied = true;
                }
                else if (e.ColumnIndex == this.JournalRunsColItemCount)
                {
                    // A negative count is shown blank. This cast assumes TransferredCount is boxed
                    // as a long.
                    if ((long)e.Value < 0) {
                        e.Value = string.Empty;
                        e.FormattingApplied = true;
                    }
                }
                else if (e.ColumnIndex == this.JournalRunsColSize)
                {
                    e.Value = Utilities.FormatByteSize((long)e.Value, 1);
                    e.FormattingApplied = true;
                }
            }
            base.OnCellFormatting(e);
        }

        /// <summary>
        /// Called when the selected cell value changes in the grid
        /// </summary>
        protected override void OnCellValueChanged(DataGridViewCellEventArgs e)
        {
            base.OnCellValueChanged(e);

            // A toggle is counted only for a user edit to the checkbox column on a valid current
            // row. It flips membership in the set rather than reading the cell value, so it
            // assumes the edit is on the current row.
            if (!this.checkSetting.IsBusy() && (e.ColumnIndex == this.JournalRunsColChkRestorePoint) && (this.CurrentRow != null) && this.IsValidRow(this.CurrentRow.Index))
            {
                CopyItem2 r = this.GetCurrentRun();
                if (r != null)
                {
                    if (this.CheckedRuns.Contains(r)) {
                        this.CheckedRuns.Remove(r);
                    } else {
                        this.CheckedRuns.Add(r);
                    }

                    this.OnJournalRunsSelectionChanged();
                }
            }
        }

        /// <summary>
        /// Called when the tooltip is to be shown for a cell in the grid
        /// </summary>
        protected override void OnCellToolTipTextNeeded(DataGridViewCellToolTipTextNeededEventArgs e)
        {
            if (!this.ArePositionsValid(e.RowIndex, e.ColumnIndex)) {
                return;
            }

            CopyItem2 r = this.currentJournalRunsData[e.RowIndex];
            DataGridViewCell cell = this.Rows[e.RowIndex].Cells[e.ColumnIndex];

            if (e.ColumnIndex == this.JournalRunsColTimestamp)
            {
                // The tooltip parses the displayed timestamp text back into a date. If parsing
                // gives DateTime.MinValue, no tooltip is shown.
                DateTime dt = TimeFormatter.ParseUniversal(cell.Value as String);
                if (dt > DateTime.MinValue)
                {
                    e.ToolTipText = dt.ToString(StringTable.sgLongDateAndTimeFormat());
                    if (r.Predict) {
                        e.ToolTipText += StringTable.sgJournalColumnIsAnchorMessage();
                    }
                }
            }
            else if (e.ColumnIndex == this.JournalRunsColTimeCopying)
            {
                if (r.Duration >= TimeSpan.Zero) {
                    e.ToolTipText = StringTable.sgCommaTimeSpent() + TimeFormatter.FormatDuration(r.Duration, true);
                }
            }
            else if (e.ColumnIndex == this.JournalRunsColFromTo)
            {
                // The source path takes precedence; the destination text is used only when the
                // source is blank.
                if (!TextHelper.IsNullOrWhiteSpace(r.FromPath)) {
                    e.ToolTipText = StringTable.sgJournalRelativeSource();
                } else if (!TextHelper.IsNullOrWhiteSpace(r.ToPath)) {
                    e.ToolTipText = StringTable.sgJournalRelativeDestination();
                }
            }
            else if (e.ColumnIndex == this.JournalRunsColItemCount)
            {
                e.ToolTipText = TextHelper.AppendNonEmptyString(e.ToolTipText, this.JournalGetTooltipTextForCountStats(r.CopyCount, StringTable.sgNumberOfFilesCopied()));
                e.ToolTipText = TextHelper.AppendNonEmptyString(e.ToolTipText, this.JournalGetTooltipTextForCountStats(r.DeletedCount, StringTable.sgNumberOfFilesDeleted()));
                e.ToolTipText = TextHelper.AppendNonEmptyString(e.ToolTipText, this.JournalGetTooltipTextForCountStats(r.UpdatedCount, StringTable.sgNumberOfFilesUpdated()));
            }
            else if (e.ColumnIndex == this.JournalRunsColSize)
            {
                e.ToolTipText = TextHelper.AppendNonEmptyString(e.ToolTipText, this.JournalGetTooltipTextForCountStats(r.TotalSize, StringTable.sgFileCountTotal(), true));
                e.ToolTipText = TextHelper.AppendNonEmptyString(e.ToolTipText, this.JournalGetTooltipTextForCountStats(r.CopySize, StringTable.sgNumberOfFilesCopied(), false));
                e.ToolTipText = TextHelper.AppendNonEmptyString(e.ToolTipText, this.JournalGetTooltipTextForCountStats(r.DeletedSize, StringTable.sgNumberOfFilesDeleted(), false));
                e.ToolTipText = TextHelper.AppendNonEmptyString(e.ToolTipText, this.JournalGetTooltipTextForCountStats(r.UpdatedSize, StringTable.sgNumberOfFilesUpdated(), false));
            }
        }

        /// <summary>
        /// Sub-routine to obtain the text for the tooltip pertaining to size stats
        /// </summary>
        /// <param name="num">The number of bytes to display</param>
        /// <param name="str">The localized reason for the stats (for example, "3 files copied")</param>
        /// <param name="displayIfZero">True if zero should be DISPLAYED as a stat, false otherwise</param>
        private string JournalGetTooltipTextForCountStats(long num, String str, bool displayIfZero = false)
        {
            // Zero or negative sizes are left out unless displayIfZero is set. The total is always
            // shown, even when it is 0.
            return ((num <= 0) && !displayIfZero) ? string.Empty : str + StringTable.sComma() + Utilities.FormatByteSize(num, 1) + StringTable.sgSpaceOpenParenthesis() + num.ToString(StringTable.NumberFormat()) + StringTable.sgBytesCloseParenthesis();
        }

        /// <summary>
        /// Localization helper 
        /// </summary>
        private string JournalGetTooltipTextForCountStats(long num, string str)
        {
            // Zero or negative counts give an empty string, which AppendNonEmptyString skips.
            return num <= 0 ? string.Empty : String.Format(StringTable.sgStringNumberHelper(), str, num);
        }

        /// <summary>
        /// Attempts to sort the rows in the grid by the given column direction. 
        /// </summary>
        /// <typeparam name="T0">The type of column being ordered by</typeparam>
        /// <param name="orderingKeySelector">A function that evaluates the key selector for the given column</param>
        private void JournalSortRows<T0>(Func<CopyItem2, T0> orderingKeySelector)
        {
            // OrderBy is a stable sort, so runs with equal keys keep their previous order.
            this.currentJournalRunsData = (this.sortParams.AscendingOrder ? this.currentJournalRunsData.OrderBy(orderingKeySelector) : this.currentJournalRunsData.OrderByDescending(orderingKeySelector)).ToList();
        }

        /// <summary>
        /// Called when the column header of a column is clicked for the purpose of sorting
        /// </summary>
        protected override void OnColumnHeaderMouseClick(DataGridViewCellMouseEventArgs e)
        {
            base.OnColumnHeaderMouseClick(e);

            CopyItem2 selected; int column;
            this.GetCurrentCoordinates(out selected, out column);
            // The sort direction is flipped before the key is chosen, because JournalSortRows
            // reads sortParams.AscendingOrder.
            this.ReverseColumnSortParams(e.ColumnIndex);

            if (e.ColumnIndex == this.JournalRunsColChkRestorePoint)
            {
                this.JournalSortRows(journalItem => this.CheckedRuns.Contains(journalItem));
            }
            else if (e.ColumnIndex == this.JournalRunsColTimestamp)
            {
                this.JournalSortRows(journalItem => journalItem.TimeStamp);
            }
            else if (CopyScheduler.IsTracing && e.ColumnIndex == this.JournalRunsColGroup)
            {
                this.JournalSortRows(journalItem => journalItem.IsGroupRun());
            }
            else if (e.ColumnIndex == this.JournalRunsColDuration)
            {
                // Sorting on the flag's text followed by the timestamp keeps runs with the same
                // flag in time order. The flag's text sorts before the number, so "False" runs
                // come before "True" runs when ascending.
                this.JournalSortRows(journalItem => TimeHelper.IsLongDuration(journalItem.Duration).ToString() + journalItem.TimeStamp);
            }
            else if (e.ColumnIndex == this.JournalRunsColTimeCopying)
            {
                this.JournalSortRows(journalItem => journalItem.Duration);
            }
            else if (e.ColumnIndex == this.JournalRunsColFromTo)
            {
                this.JournalSortRows(journalItem => journalItem.GetFromToText());
            }
            else if (e.ColumnIndex == this.JournalRunsColHidden)
            {
                // The same flag-then-timestamp key as the duration column, so hidden and unhidden
                // runs each stay in time order.
                this.JournalSortRows(journalItem => journalItem.IsHidden.ToString() + journalItem.TimeStamp);
            }
            else if (e.ColumnIndex == this.JournalRunsColCopyMode)
            {
                // The label is joined to the timestamp as text, so runs within one copy mode sort
                // by the digits of their timestamp.
                this.JournalSortRows(journalItem => CopyModeExtensions.GetCopyModeLabel(journalItem.Mode) + journalItem.TimeStamp);
            }
            else if (e.ColumnIndex == this.JournalRunsColPriority)
            {
                this.JournalSortRows(journalItem => journalItem.Verify.ToString() + journalItem.TimeStamp);
            }
            else if (e.ColumnIndex == this.JournalRunsColItemCount)
            {
                this.JournalSortRows(journalItem => journalItem.TotalItems);
            }
            else if (e.ColumnIndex == this.JournalRunsColSize)
            {
                this.JournalSortRows(journalItem => journalItem.TotalSize);
            }
            else if (e.ColumnIndex == this.JournalRunsColFileCount)
            {
                this.JournalSortRows(journalItem => journalItem.Counters.ScannedFiles);
            }
            else
            {
                // A header with no known sort leaves the data, indices and selection untouched.
                return;
            }

            // The rows now sit in a new order, so the index map must be rebuilt before any lookup
            // by run. Visibility is also per row index and has to be reapplied, because it no
            // longer lines up with the data.
            this.UpdateJournalIndices();
            this.ApplyVisibility(false, false);
            // The run selected before sorting is found again at its new row. If it is gone, the
            // first visible row is selected instead.
            this.SetCurrentCoordiantes(selected, column);
            this.Invalidate();
        }

        /// <summary>
        /// Disables searching and suspends selection notifications while the grid is being loaded
        /// </summary>
        internal void BeginLoading()
        {
            this.SetSearchEnabled(false);
            this.selectionSetting.SetBusy(true);
        }

        /// <summary>
        /// Sets the selection to the first visible (filtered) result in the grid
        /// </summary>
        private void SetSelectionToFirstVisible()
        {
            // Rows and data are indexed in step; this loop assumes Rows.Count is at least the data
            // count.
            for (int i = 0; i < this.currentJournalRunsData.Count; i++) {
                if (this.Rows[i].Visible) {
                    this.SelectRow(i, -1);
                    break;
                }
            }
            // Raised even when no row is visible, so listeners receive a null run.
            this.OnSelectionChanged(new EventArgs());
        }

        /// <summary>
        /// Reapplies the current filter of hidden, failed and deleted runs to the grid
        /// </summary>
        /// <param name="repaintGrid">If true, repaints the grid</param>
        /// <param name="reselectIfHidden">If true, the first visible row is selected when the current row is hidden</param>
        internal void ApplyVisibility(bool repaintGrid = true, bool reselectIfHidden = true)
        {
            bool showHiddenEntries = CopyScheduler.Config.ShowHiddenRuns;
            for (int i = 0; i < this.currentJournalRunsData.Count; i++) {
                CopyItem2 r = currentJournalRunsData[i];
                // A row shows only if it is not deleted, not filtered out as hidden, and not
                // filtered out as failed.
                this.Rows[i].Visible = (showHiddenEntries || !r.IsHidden) && (this.showFailedRuns || !r.IsFailed) && !r.IsDeleted;
                // Runs that become invisible while the checkbox column is shown are unticked, so
                // the ticked set only holds runs the user can see. No JournalRunsSelectionChanged
                // is raised for this.
                if (!Rows[i].Visible && Columns[this.JournalRunsColChkRestorePoint].Visible) {
                    this.CheckedRuns.Remove(r);
                }
            }

            if (reselectIfHidden) {
                if (this.CurrentRow == null || !this.CurrentRow.Visible) {
                    this.SetSelectionToFirstVisible();
                }
            }

            if (repaintGrid) {
                this.Invalidate();
                this.Update();
            }
        }

        /// <summary>
        /// Reapplies the current filter with repainting and reselection
        /// </summary>
        internal void RefreshVisibility()
        {
            this.ApplyVisibility(true, true);
        }

        /// <summary>
        /// Updates the journal indices of the grid based on which row the runs are present at.
        /// 
        /// This allows for much faster lookups later
        /// </summary>
        private void UpdateJournalIndices()
        {
            this.journalRunsIndicies.Clear();
            for (int i = 0; i < this.currentJournalRunsData.Count; i++) {
                this.journalRunsIndicies.Add(this.currentJournalRunsData[i], i);
            }
        }

        /// <summary>
        /// Hides the rows of deleted runs
        /// </summary>
        internal void HideDeletedRows()
        {
            foreach (DataGridViewRow r in this.Rows) {
                // This assumes every grid row has a data entry at the same index.
                if (this.currentJournalRunsData[r.Index].IsDeleted) {
                    r.Visible = false;
                }
            }

            // If the current row was hidden, the cursor moves to the first visible row.
            // lastSelectedRun is cleared so that the same run is reported again.
            if ((CurrentRow == null) || !CurrentRow.Visible) {
                CurrentCell = null;
                foreach (DataGridViewRow r in this.Rows) {
                    if (r.Visible) {
                        CurrentCell = r.Cells[this.DefaultColumn];
                        break;
                    }
                }
                this.EnsureCurrentRowVisible(true);
                this.lastSelectedRun = null;
                this.OnSelectionChanged(new EventArgs());
            }

            this.Invalidate();
            this.Update();
        }

        /// <summary>
        /// Hides failed runs, keeping the current run selected when it stays visible
        /// </summary>
        internal void ToggleSkippedRuns()
        {
            // This only ever hides failed runs; RebuildRows turns them back on.
            this.showFailedRuns = false;

            CopyItem2 selected = this.GetCurrentRun();
            if (selected != null) {
                // A reselect is needed only when the current run is failed and about to disappear.
                this.ApplyVisibility(true, selected.IsFailed);
                // Go back to where we started
                if (!selected.IsFailed) {
                    // A selected run that is not failed is selected again, so the view returns to
                    // it.
                    this.SelectRun(selected);
                }
            }
        }

        /// <summary>
        /// Builds the data source for the Journal Runs grid
        /// </summary>
        private List<CopyItem2> BuildJournalData()
        {
            // First, add in the runs of every copy set
            List<CopyItem2> runs = new List<CopyItem2>();
            foreach (AbsoluteCopySet copySet in CopyScheduler.CopyRegistry.AbsoluteCopySets) {
                runs.AddRange(copySet.GetRuns());
            }

            // Now add the runs still in progress
            foreach (AbsoluteCopySet activeSet in CopySessions.GetActive()) {
                // Each active session is locked while its CurrentJob is read, so the read sees a
                // consistent run.
                lock (activeSet.GetSyncRoot()) {
                    CopyItem2 run = activeSet.CurrentJob;
                    // A run in progress may already be in its copy set's run list, so it is not
                    // added twice.
                    if ((run != null) && !runs.Contains(run)) {
                        runs.Add(run);
                    }
                }
            }

            // Order descending
            runs = runs.OrderByDescending(journalEntry => journalEntry.TimeStamp).ToList();
            return (runs);
        }

        /// <summary>
        /// Tries to add the given run to the grid
        /// </summary>
        /// <param name="newJourn">The run</param>
        /// <param name="makeTopRow">True to select the run</param>
        /// <param name="orderAslist">True to re-order it by time</param>
        internal void AddRun(CopyItem2 newJourn, bool makeTopRow, bool orderAslist = false)
        {
            // A run that is already listed is ignored, so the same run is never added twice.
            if (!this.journalRunsIndicies.ContainsKey(newJourn))
            {
                // A grid row is inserted alongside the data insert at position 0, so the virtual
                // row count keeps matching currentJournalRunsData.
                this.Rows.Insert(0, 1);
                this.currentJournalRunsData.Insert(0, newJourn);
                if (orderAslist)
                {
                    // When re-ordered by time, the new run may not end up at row 0.
                    // Rows[0].Visible below still uses the new run's hidden flag, so it can then
                    // apply to whichever run took row 0.
                    this.currentJournalRunsData = this.currentJournalRunsData.OrderByDescending(journalEntry => journalEntry.TimeStamp).ToList();
                    // The grid's sort indicator is set to match the newest-first order applied
                    // just above.
                    this.SetColumnSortParams(this.JournalRunsColTimestamp, false);
                }
                // Every index shifts by one after the insert at 0, so the whole map is rebuilt.
                this.UpdateJournalIndices();
                this.Rows[0].Visible = CopyScheduler.Config.ShowHiddenRuns || !newJourn.IsHidden;
                if (makeTopRow) {
                    this.SelectRun(newJourn);
                }
                this.RefreshLayout();
                this.EnsureCurrentRowVisible(true);
            }
        }

        /// <summary>
        /// Sets the selection of the row to the given index from a program-based event
        /// </summary>
        /// <param name="row">Row to select</param>
        /// <param name="column">Column (index) to select</param>
        internal void SelectRow(int row, int column = -1)
        {
            if (column == -1) {
                column = this.DefaultColumn;
            }

            // Out-of-range positions and hidden rows are ignored silently, with no selection
            // change.
            if (this.ArePositionsValid(row, column))
            {
                DataGridViewRow selectedRow = this.Rows[row];
                if (selectedRow.Visible)
                {
                    selectedRow.Selected = true;
                    this.CurrentCell = selectedRow.Cells[column];
                    this.EnsureCurrentRowVisible(true);
                    // Clearing lastSelectedRun forces OnSelectionChanged to report the run, even
                    // when it is the same run as before.
                    if (!this.selectionSetting.IsBusy())
                    {
                        this.lastSelectedRun = null;
                        this.OnSelectionChanged(new EventArgs());
                    }
                }
            }
        }

        /// <summary>
        /// Sizes each column to its typical content and gives the rest of the width to the from-to column
        /// </summary>
        internal override void RefreshLayout()
        {
            if (this.Columns.Count > 0)
            {
                int tableWidth = this.ClientRectangle.Width;
                if (tableWidth > 0)
                {
                    int totalWidth = 0;
                    int cbWidth = 0, timestampWidth = 0, timeCopyingWidth = 0, groupWidth = 0, durationWidth = 0, hiddenWidth = 0, countWidth = 0, sizeWidth = 0, copyModeWidth = 0, priorityWidth = 0;

                    using (Graphics g = this.CreateGraphics())
                    {
                        cbWidth = this.MeasureTextWidth(g, StringTable.sgDataPasses());
                        timestampWidth = this.MeasureTextWidth(g, StringTable.sgDataTimestamp());
                        timeCopyingWidth = this.MeasureTextWidth(g, StringTable.sgDataTime());
                        groupWidth = this.MeasureTextWidth(g, StringTable.sgDataGroup());
                        durationWidth = this.MeasureTextWidth(g, StringTable.sgDataDuration());
                        hiddenWidth = this.MeasureTextWidth(g, StringTable.sgDataHidden());
                        countWidth = this.MeasureTextWidth(g, StringTable.sgDataItemCount());
                        sizeWidth = this.MeasureTextWidth(g, StringTable.sgDataSize());
                        copyModeWidth = this.MeasureTextWidth(g, StringTable.sgDataCopyMode());
                        priorityWidth = this.MeasureTextWidth(g, StringTable.sgDataPriority());
                    }
                    if (this.Columns[this.JournalRunsColChkRestorePoint].Visible) {
                        totalWidth += this.Columns[this.JournalRunsColChkRestorePoint].Width = cbWidth;
                    }
                    totalWidth += this.Columns[this.JournalRunsColTimestamp].Width = timestampWidth;
                    totalWidth += this.Columns[this.JournalRunsColTimeCopying].Width = timeCopyingWidth;
                    if (CopyScheduler.IsTracing) {
                        totalWidth += this.Columns[this.JournalRunsColGroup].Width = groupWidth;
                    }
                    totalWidth += this.Columns[this.JournalRunsColDuration].Width = durationWidth;
                    totalWidth += this.Columns[this.JournalRunsColHidden].Width = hiddenWidth;
                    totalWidth += this.Columns[this.JournalRunsColCopyMode].Width = copyModeWidth;
                    totalWidth += this.Columns[this.JournalRunsColPriority].Width = priorityWidth;
                    totalWidth += this.Columns[this.JournalRunsColItemCount].Width = countWidth;
                    totalWidth += this.Columns[this.JournalRunsColSize].Width = sizeWidth;
                    totalWidth += this.Columns[this.JournalRunsColFileCount].Width = countWidth;
                    
                    // First() throws when no VScrollBar child exists, so the null check that
                    // follows never sees null; the scrollbar's width is only subtracted while it
                    // is showing.
                    VScrollBar scrollbar = this.Controls.OfType<VScrollBar>().First();
                    bool scrollBarIsVisible = scrollbar != null && scrollbar.Visible;
                    // Whatever width the fixed columns leave goes to the from-to column, less one
                    // pixel per column plus a slack of 8. For example, a 1000 pixel client with
                    // 700 pixels of fixed columns, a visible scrollbar of 17 and 12 columns gives
                    // 1000 - 700 - 17 - 12 + 8 = 279.
                    int freeWidth = tableWidth - totalWidth - (scrollBarIsVisible ? SystemInformation.VerticalScrollBarWidth : 0) - this.Columns.Count + 8;
                    if (CopyScheduler.IsTracing) {
                        // The group column exists only while tracing, and it gets one pixel back
                        // here.
                        freeWidth++;
                    }
                    this.Columns[this.JournalRunsColFromTo].Width = freeWidth; // from-to always gets the rest of the space
                }
            }
        }

        /// <summary>
        /// Reports a newly selected run, or that no run is selected
        /// </summary>
        protected override void OnSelectionChanged(EventArgs e)
        {
            // Each run is reported only once while it stays current. A null event, by contrast, is
            // raised every time no run is current.
            if (!this.selectionSetting.IsBusy())
            {
                CopyItem2 run = this.GetCurrentRun();
                if (run != null)
                {
                    if (run != this.lastSelectedRun)
                    {
                        this.lastSelectedRun = run;
                        this.RaiseRunSelected(run);
                    }
                }
                else
                {
                    this.OnRunSelected(new RunSelectedEventArgs(null));
                }
            }
        }

        /// <summary>
        /// Selects the row of the given run
        /// </summary>
        /// <returns>True if the run is in the grid</returns>
        internal bool SelectRun(CopyItem2 run)
        {
            bool selected = false;
            int index = this.IndexOfRun(run);
            if (index > -1)
            {
                this.SelectRow(index, -1);
                selected = true;
            }
            return (selected);
        }

        /// <summary>
        /// Repaints the row of the current run
        /// </summary>
        internal void RefreshCurrentRun()
        {
            CopyItem2 run = this.GetCurrentRun();
            if (run != null) {
                this.InvalidateRun(run);
            }
        }

        /// <summary>
        /// Repaints the row of the given run
        /// </summary>
        internal void InvalidateRun(CopyItem2 run)
        {
            int index = this.IndexOfRun(run);
            if (index > -1) {
                this.InvalidateRow(index);
            }
        }

        /// <summary>
        /// Gets the run of the current row, or null
        /// </summary>
        internal CopyItem2 GetCurrentRun()
        {
            CopyItem2 run = null;
            // Only the upper bound is checked, which relies on CurrentRow.Index never being
            // negative.
            if ((this.CurrentRow != null) && (this.CurrentRow.Index < this.currentJournalRunsData.Count)) {
                run = this.currentJournalRunsData[this.CurrentRow.Index];
            }
            return (run);
        }

        /// <summary>
        /// Gets the row index of the given run, or -1
        /// </summary>
        internal int IndexOfRun(CopyItem2 run)
        {
            if ((run != null) && this.journalRunsIndicies.ContainsKey(run)) {
                return (this.journalRunsIndicies[run]);
            }
            return (-1);
        }

        /// <summary>
        /// Opens the run of the current row
        /// </summary>
        internal void OpenCurrentRun()
        {
            CopyItem2 run = this.GetCurrentRun();
            if (run != null) {
                MainForm.Instance.OpenRun(run);
            }
        }

        /// <summary>
        /// Opens the run when a row is double-clicked
        /// </summary>
        protected override void OnCellDoubleClick(DataGridViewCellEventArgs e)
        {
            // A row index of -1 means the header was double-clicked, which opens nothing.
            if (e.RowIndex >= 0) {
                this.OpenCurrentRun();
            }
        }

        /// <summary>
        /// Raises the RunSelected event
        /// </summary>
        private void OnRunSelected(RunSelectedEventArgs e)
        {
            if (this.RunSelected != null) {
                this.RunSelected(this, e);
            }
        }

        /// <summary>
        /// Raises the RunSelected event for the given run
        /// </summary>
        private void RaiseRunSelected(CopyItem2 run)
        {
            this.OnRunSelected(new RunSelectedEventArgs(run));
        }
    }
}
