/*
 * Shows the copy jobs of one selected run in a virtual-mode grid, one row per job, with per-column
 * tooltips, sorting by header click and hiding of hidden runs. The grid holds no cell data of its
 * own: `items` is the row order, row i always displays `items[i]` through OnCellValueNeeded, and
 * `itemIndexes` maps each job back to its row. SetRun loads a run and LoadItems rebuilds rows,
 * index, visibility and selection in that order. Any reorder of `items` must be followed by
 * RebuildIndex and a visibility pass, since row visibility and lookups are tied to row positions.
 * ConfigureColumns must run before anything that reads the column index fields.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Collections.Generic;
using Localization;
using Support;
using App.Binding;

namespace BitCopy
{
    public class CopyRunSummaryGridView : BetterGridView
    {
        /// <summary>
        /// Column positions returned by the Add*Column helpers in ConfigureColumns; every cell
        /// callback compares against these, so they are meaningful only after ConfigureColumns has
        /// run.
        /// </summary>
        private int dateColumn;
        private int kindColumn;
        private int hiddenColumn;
        private int itemsColumn;
        private int bytesColumn;
        private int issuesColumn;
        private int modeColumn;
        private ReminderNode run;
        /// <summary>
        /// Jobs in display order; row i of the grid shows items[i], so sorting replaces this list
        /// instead of moving rows.
        /// </summary>
        private List<CopyItem2> items = new List<CopyItem2>();
        /// <summary>
        /// Reverse lookup from job to row index, rebuilt after every change to the order of
        /// `items`; a job appearing twice in the list would make Dictionary.Add throw.
        /// </summary>
        private readonly Dictionary<CopyItem2, int> itemIndexes = new Dictionary<CopyItem2, int>();
        public CopyRunSummaryGridView()
        {
            InitializeComponent();
        }
        private void InitializeComponent()
        {
            ((ISupportInitialize) (this)).BeginInit();
            SuspendLayout();
            ((ISupportInitialize) (this)).EndInit();
            ResumeLayout(false);
        }
        private int GetDefaultColumnIndex()
        {
            return dateColumn;
        }
        internal void ConfigureColumns()
        {
            // Virtual mode makes the grid ask OnCellValueNeeded for every value, so rows carry no
            // data and only their count matters.
            VirtualMode = true;
            Rows.Clear();
            Columns.Clear();
            dateColumn = AddSizedTextColumn(StringTable.DateColumnHeader(), 200);
            SetColumnToolTip(dateColumn, StringTable.DateColumnTip() + Environment.NewLine + StringTable.DateColumnTipDetail());
            kindColumn = AddCheckBoxColumnWithWidth(StringTable.KindColumnHeader(), 70);
            SetColumnToolTip(kindColumn, StringTable.KindColumnTip());
            hiddenColumn = AddCheckBoxColumnWithWidth(StringTable.HiddenColumnHeader(), 60);
            SetColumnToolTip(hiddenColumn, StringTable.HiddenColumnTip());
            itemsColumn = AddAlignedTextColumn(StringTable.ItemsColumnHeader(), 60, DataGridViewContentAlignment.MiddleCenter);
            SetColumnToolTip(itemsColumn, StringTable.ItemsColumnTip());
            bytesColumn = AddAlignedTextColumn(StringTable.BytesColumnHeader(), 100, DataGridViewContentAlignment.MiddleCenter);
            SetColumnToolTip(bytesColumn, StringTable.BytesColumnTip());
            issuesColumn = AddAlignedTextColumn(StringTable.IssuesColumnHeader(), 60, DataGridViewContentAlignment.MiddleCenter);
            SetColumnToolTip(issuesColumn, StringTable.IssuesColumnTip());
            modeColumn = AddSizedTextColumn(StringTable.ModeColumnHeader(), 60);
            SetColumnToolTip(modeColumn, StringTable.ModeColumnTip());
            // Widths set by the Add*Column calls are overwritten here by measured sample text.
            RefreshLayout();
        }
        internal void SetRun(ReminderNode node)
        {
            run = node;
            // A missing node or a group node loads an empty list, which clears the grid rather
            // than leaving the previous run shown.
            if (node != null && !node.IsGroup())
            {
                List<CopyItem2> list = node.GetAllJobs();
                // Newest first; LoadItems marks the date column as sorted descending to match this
                // order.
                list = list.OrderByDescending(f => f.TimeStamp).ToList();
                LoadItems(list);
            }
            else
                LoadItems(new List<CopyItem2>());
        }
        private void LoadItems(List<CopyItem2> list)
        {
            SuspendDrawing();
            Rows.Clear();
            // The busy scope is closed by End near the bottom of this method, after rows and
            // selection are rebuilt.
            BusyScope busy = new BusyScope(FindForm(), true);
            items = new List<CopyItem2>(list);
            SetColumnSortParams(dateColumn, false);
            // Rows are only placeholders, one per job, so the count must equal items.Count for
            // index-based lookups to line up.
            AddRows(items.Count);
            // Index and visibility follow AddRows because both walk the rows just created; the
            // first visible row can be chosen only once visibility is set.
            RebuildIndex();
            ApplyHiddenRowsFilter(CopyScheduler.Config.ShowHiddenRuns);
            RefreshLayout();
            SelectFirstVisibleRow();
            busy.End();
            ResumeDrawing(false);
        }
        internal void SelectItem(CopyItem2 item)
        {
            // IndexOfItem returns -1 for an unknown or null job, which SelectCell's validity check
            // turns into no change of selection.
            SelectCell(IndexOfItem(item));
        }
        private bool IsValidCell(int row, int column)
        {
            // Rejects header cells (row or column -1) and any row beyond the current job list, so
            // callbacks never index `items` out of range.
            return row < Rows.Count && row >= 0 && column < Columns.Count && column >= 0 && items != null && row < items.Count;
        }
        protected override void OnCellToolTipTextNeeded(DataGridViewCellToolTipTextNeededEventArgs e)
        {
            if (!IsValidCell(e.RowIndex, e.ColumnIndex))
                return;
            CopyItem2 item = items[e.RowIndex];
            if (e.ColumnIndex == dateColumn)
            {
                // Date tooltip is built in stages: optional note, the full date, a marker for
                // predicted jobs, then the duration when it is not negative.
                if (!TextHelper.IsNullOrWhiteSpace(item.Note))
                    e.ToolTipText = StringTable.NoteTipPrefix() + item.Note + StringTable.GetString150();
                DateTime date = Utilities.StampToDateTime(item.TimeStamp);
                e.ToolTipText = TextHelper.AppendNonEmptyString(e.ToolTipText, date.ToString(StringTable.DateTipFormat()));
                if (item.Predict)
                    e.ToolTipText += StringTable.MarkedTip();
                if (item.Duration >= TimeSpan.Zero)
                    e.ToolTipText = TextHelper.AppendNonEmptyString(e.ToolTipText, StringTable.DurationTipPrefix() + TimeFormatter.FormatDuration(item.Duration, true));
            }
            else
            {
                if (e.ColumnIndex == itemsColumn)
                {
                    // Each count line is empty when its count is zero or less, so a job that only
                    // added files shows just the added line.
                    e.ToolTipText = TextHelper.AppendNonEmptyString(e.ToolTipText, FormatCountLine(item.CopyCount, StringTable.AddedLabel()));
                    e.ToolTipText = TextHelper.AppendNonEmptyString(e.ToolTipText, FormatCountLine(item.UpdatedCount, StringTable.UpdatedLabel()));
                    e.ToolTipText = TextHelper.AppendNonEmptyString(e.ToolTipText, FormatCountLine(item.DeletedCount, StringTable.RemovedLabel()));
                }
                else
                {
                    if (e.ColumnIndex != bytesColumn)
                        return;
                    // The total line passes always = true so it appears even for zero bytes; the
                    // added, updated and removed lines appear only when positive.
                    e.ToolTipText = TextHelper.AppendNonEmptyString(e.ToolTipText, FormatBytesLine(item.TotalSize, StringTable.TotalLabel(), true));
                    e.ToolTipText = TextHelper.AppendNonEmptyString(e.ToolTipText, FormatBytesLine(item.CopySize, StringTable.AddedLabel()));
                    e.ToolTipText = TextHelper.AppendNonEmptyString(e.ToolTipText, FormatBytesLine(item.UpdatedSize, StringTable.UpdatedLabel()));
                    e.ToolTipText = TextHelper.AppendNonEmptyString(e.ToolTipText, FormatBytesLine(item.DeletedSize, StringTable.RemovedLabel()));
                }
            }
        }
        private string FormatBytesLine(long bytes, string label, bool always = false)
        {
            // Returns empty unless there are bytes or the caller forces the line; for example
            // bytes 0 with always false gives "", while bytes 0 with always true still gives a
            // total line for 0.
            if (!(bytes > 0L | always))
                return string.Empty;
            // Shows the size through FormatByteSize with 1 as its second argument, followed by the
            // exact byte count in the table's number format.
            return label + StringTable.LabelSeparator() + Utilities.FormatByteSize(bytes, 1) + StringTable.BytesOpen() + bytes.ToString(StringTable.ByteCountFormat()) + StringTable.BytesClose();
        }
        private string FormatCountLine(long count, string label)
        {
            // Zero and negative counts produce no line at all.
            if (count <= 0L)
                return string.Empty;
            return string.Format(StringTable.CountLineFormat(), label, count);
        }
        protected override void OnCellValueNeeded(DataGridViewCellValueEventArgs e)
        {
            if (!IsValidCell(e.RowIndex, e.ColumnIndex))
                return;
            CopyItem2 item = items[e.RowIndex];
            if (e.ColumnIndex == dateColumn)
            {
                DateTime date = Utilities.StampToDateTime(item.TimeStamp);
                // Cells receive raw values (bool, long, int, string); conversion of the byte total
                // to text happens later in OnCellFormatting.
                e.Value = TimeHelper.FormatForDisplay(date);
            }
            else
            {
                if (e.ColumnIndex == kindColumn)
                {
                    e.Value = TimeHelper.HasValue(item.Schedule);
                    return;
                }
                if (e.ColumnIndex == hiddenColumn)
                {
                    e.Value = item.IsHidden;
                    return;
                }
                if (e.ColumnIndex == itemsColumn)
                {
                    // Negative totals are shown as 0.
                    e.Value = item.TotalItems > 0L ? item.TotalItems : 0L;
                    return;
                }
                if (e.ColumnIndex == bytesColumn)
                {
                    e.Value = item.TotalSize;
                    return;
                }
                if (e.ColumnIndex == issuesColumn)
                {
                    e.Value = item.Issues.Count;
                    return;
                }
                if (e.ColumnIndex != modeColumn)
                    return;
                e.Value = CopyModeExtensions.GetCopyModeLabel(item.Mode);
            }
        }
        protected override void OnCellFormatting(DataGridViewCellFormattingEventArgs e)
        {
            if (e.Value != null)
            {
                if (!IsValidCell(e.RowIndex, e.ColumnIndex))
                    return;
                CopyItem2 item = items[e.RowIndex];
                // Predicted jobs get the configured default back color, all others the grid's own
                // background, applied to every column of the row.
                e.CellStyle.BackColor = !item.Predict ? BackgroundColor : CopyScheduler.Config.DefaultBackColor;
                if (e.ColumnIndex == itemsColumn)
                {
                    if ((long) e.Value < 0L)
                    {
                        e.Value = string.Empty;
                        e.FormattingApplied = true;
                    }
                }
                else if (e.ColumnIndex == bytesColumn)
                {
                    // The raw long from OnCellValueNeeded becomes a readable size here, so sorting
                    // on TotalSize still works on the number.
                    e.Value = Utilities.FormatByteSize((long) e.Value, 1);
                    e.FormattingApplied = true;
                }
            }
            base.OnCellFormatting(e);
        }
        private void SortItems<TKey>(Func<CopyItem2, TKey> key)
        {
            // Reads sortParams, so the header click handler must flip the sort direction before
            // calling this.
            items = sortParams.AscendingOrder ? items.OrderBy(key).ToList() : items.OrderByDescending(key).ToList();
        }
        protected override void OnColumnHeaderMouseClick(DataGridViewCellMouseEventArgs e)
        {
            base.OnColumnHeaderMouseClick(e);
            // The current job and column are captured before reordering so the same job can be
            // reselected at its new row afterwards.
            CopyItem2 selected = null;
            int currColIdx = -1;
            if (CurrentRow != null && CurrentRow.Index > -1 && CurrentRow.Index < items.Count)
            {
                selected = items[CurrentRow.Index];
                currColIdx = CurrentCell.ColumnIndex;
            }
            // Direction is toggled before sorting because SortItems reads the updated direction; a
            // click on any column outside the seven returns after this toggle without reordering.
            ReverseColumnSortParams(e.ColumnIndex);
            if (e.ColumnIndex == dateColumn)
                SortItems(f => f.TimeStamp);
            else if (e.ColumnIndex == kindColumn)
                SortItems(f => TimeHelper.HasValue(f.Schedule) + f.TimeStamp);
            else if (e.ColumnIndex == hiddenColumn)
                SortItems(f => f.IsHidden + f.TimeStamp);
            else if (e.ColumnIndex == itemsColumn)
                SortItems(f => f.TotalItems);
            else if (e.ColumnIndex == bytesColumn)
                SortItems(f => f.TotalSize);
            else if (e.ColumnIndex == issuesColumn)
                SortItems(f => f.Issues.Count);
            else if (e.ColumnIndex == modeColumn)
                SortItems(f => CopyModeExtensions.GetCopyModeLabel(f.Mode) + f.TimeStamp);
            else
                return;
            // After reordering, the index and row visibility must be recomputed, since both are
            // keyed by row position and the hidden jobs now sit on different rows.
            RebuildIndex();
            UpdateRowVisibility();
            // Selection follows the job rather than the row; if it cannot be found the first
            // visible row is selected instead.
            if (selected != null && itemIndexes.ContainsKey(selected))
                SelectCell(itemIndexes[selected], currColIdx);
            else
                SelectFirstVisibleRow();
            Invalidate();
        }
        internal void ResetState()
        {
        }
        internal void ApplyHiddenRowsFilter(bool showHidden)
        {
            // Visibility is decided by the ShowHiddenRuns configuration value: a row shows when
            // hidden runs are shown or its job is not hidden.
            bool show = CopyScheduler.Config.ShowHiddenRuns;
            foreach (DataGridViewRow dataGridViewRow in Rows)
            {
                // Rows beyond the job list are left as they are.
                if (dataGridViewRow.Index < items.Count)
                {
                    CopyItem2 item = items[dataGridViewRow.Index];
                    dataGridViewRow.Visible = show || !item.IsHidden;
                }
            }
        }
        private void SelectFirstVisibleRow()
        {
            // If every row is hidden, nothing is selected.
            for (int i = 0; i < items.Count; ++i)
            {
                if (Rows[i].Visible)
                {
                    SelectCell(i);
                    break;
                }
            }
        }
        private void UpdateRowVisibility()
        {
            bool show = CopyScheduler.Config.ShowHiddenRuns;
            // Walks by job index and assumes one row exists per job, as LoadItems guarantees.
            for (int i = 0; i < items.Count; ++i)
            {
                CopyItem2 item = items[i];
                Rows[i].Visible = show || !item.IsHidden;
            }
        }
        internal void RefreshVisibility()
        {
            UpdateRowVisibility();
            SelectFirstVisibleRow();
        }
        private void RebuildIndex()
        {
            itemIndexes.Clear();
            // Maps each job to its current row; must be called after any change to `items` order,
            // or IndexOfItem and reselection return stale rows.
            for (int index = 0; index < items.Count; ++index)
                itemIndexes.Add(items[index], index);
        }
        internal void HideFilteredRows()
        {
            foreach (DataGridViewRow dataGridViewRow in Rows)
            {
                // Deleted jobs are hidden in place; rows are not removed, so indexes into `items`
                // stay valid.
                if (items[dataGridViewRow.Index].IsDeleted)
                    dataGridViewRow.Visible = false;
            }
            // When the current row was just hidden, the current cell moves to the first visible
            // row's first cell, or stays null if none remain visible.
            if (CurrentRow == null || !CurrentRow.Visible)
            {
                CurrentCell = null;
                foreach (DataGridViewRow row in Rows)
                {
                    if (row.Visible)
                    {
                        CurrentCell = row.Cells[0];
                        break;
                    }
                }
                EnsureCurrentRowVisible(true);
            }
            Invalidate();
            Update();
        }
        private void SelectCell(int rowIndex, int columnIndex = -1)
        {
            // A negative column means "use the date column".
            if (columnIndex < 0)
                columnIndex = GetDefaultColumnIndex();
            if (IsValidCell(rowIndex, columnIndex))
            {
                DataGridViewRow row = Rows[rowIndex];
                row.Selected = true;
                CurrentCell = row.Cells[columnIndex];
                EnsureCurrentRowVisible(true);
            }
        }
        internal override void RefreshLayout()
        {
            if (Columns.Count <= 0)
                return;
            int width = ClientRectangle.Width;
            if (width <= 0)
                return;
            int total = 0;
            int dateWidth = 0;
            int kindWidth = 0;
            int hiddenWidth = 0;
            int itemsWidth = 0;
            int bytesWidth = 0;
            using (Graphics g = CreateGraphics())
            {
                bytesWidth = MeasureTextWidth(g, StringTable.BytesWidthSample());
                dateWidth = MeasureTextWidth(g, StringTable.DateWidthSample());
                MeasureTextWidth(g, StringTable.UnusedWidthSample1());
                kindWidth = MeasureTextWidth(g, StringTable.KindWidthSample());
                hiddenWidth = MeasureTextWidth(g, StringTable.HiddenWidthSample());
                itemsWidth = MeasureTextWidth(g, StringTable.ItemsWidthSample());
                MeasureTextWidth(g, StringTable.UnusedWidthSample2());
            }
            // Each measured width is assigned to its column and added to the running total used
            // below; the issues column reuses the items width.
            total = total + (Columns[dateColumn].Width = dateWidth);
            total = total + (Columns[kindColumn].Width = kindWidth);
            total = total + (Columns[hiddenColumn].Width = hiddenWidth);
            total = total + (Columns[itemsColumn].Width = itemsWidth);
            total = total + (Columns[bytesColumn].Width = bytesWidth);
            total = total + (Columns[issuesColumn].Width = itemsWidth);
            bool visible = Controls.OfType<VScrollBar>().First().Visible;
            // The mode column takes the remaining width after the other columns, the vertical
            // scrollbar if shown, and one pixel per column, plus 5; for example a 300-pixel client
            // area, 250 pixels of fixed columns, no scrollbar and 7 columns gives 300 - 250 - 0 -
            // 7 + 5 = 48.
            int val = width - total - (visible ? SystemInformation.VerticalScrollBarWidth : 0) - Columns.Count + 5;
            Columns[modeColumn].Width = val;
        }
        internal void RefreshCurrentRow()
        {
            CopyItem2 current = GetCurrentItem();
            if (current != null)
                InvalidateItem(current);
        }
        internal void InvalidateItem(CopyItem2 item)
        {
            int num = IndexOfItem(item);
            if (num > -1)
                InvalidateRow(num);
        }
        internal int IndexOfItem(CopyItem2 item)
        {
            if (item != null && itemIndexes.ContainsKey(item))
                return itemIndexes[item];
            return -1;
        }
        internal CopyItem2 GetCurrentItem()
        {
            CopyItem2 current = null;
            // Returns null when there is no current row or it lies beyond the job list.
            if (CurrentRow != null && CurrentRow.Index < items.Count)
                current = items[CurrentRow.Index];
            return current;
        }
        protected override void OnCellDoubleClick(DataGridViewCellEventArgs e)
        {
            // Double-clicking a header has row -1 and is ignored by the validity check.
            if (IsValidCell(e.RowIndex, e.ColumnIndex))
                MainForm.Instance.ShowCopyItem(items[e.RowIndex]);
        }
    }
}
