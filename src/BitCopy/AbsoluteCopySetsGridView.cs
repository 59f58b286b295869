using System.Collections.Generic;
using System.Windows.Forms;
using Localization;
using Support;

namespace BitCopy
{
    /// <summary>
    /// Lists the absolute copy sets of the registry, each with a box the user ticks to pick it.
    /// </summary>
    public class AbsoluteCopySetsGridView : BetterGridView
    {
        private int includeColumn;
        private int nameColumn;

        /// <summary>
        /// The ticked copy sets, in grid order.
        /// </summary>
        internal List<AbsoluteCopySet> Items
        {
            get
            {
                List<AbsoluteCopySet> items = new List<AbsoluteCopySet>();
                foreach (DataGridViewRow row in Rows)
                {
                    if (IsCellChecked(row, includeColumn)) items.Add((AbsoluteCopySet)row.Tag);
                }
                return items;
            }
        }

        /// <summary>
        /// Builds the columns and one unticked row per absolute copy set; each row's Tag holds its
        /// set.
        /// </summary>
        internal void LayoutView()
        {
            Rows.Clear();
            Columns.Clear();

            includeColumn = AddCheckBoxColumnFixedWithTip(StringTable.IncludeColumnHeader(), 30, StringTable.IncludeColumnTip(), true);
            nameColumn = AddTextColumnWithTip(StringTable.NameColumnHeader(), 200, StringTable.NameColumnTip());

            foreach (AbsoluteCopySet copySet in CopyScheduler.CopyRegistry.AbsoluteCopySets)
            {
                int row = Rows.Add();
                Rows[row].Tag = copySet;
                SetCellBool(row, includeColumn, false);
                SetCellText(row, nameColumn, copySet.Name);
            }

            RefreshLayout();
        }

        /// <summary>
        /// Ticks the copy set with the id and makes its row the current one.
        /// </summary>
        internal void SelectID(string id)
        {
            foreach (DataGridViewRow row in Rows)
            {
                if (((AbsoluteCopySet)row.Tag).Id == id)
                {
                    SetCellBool(row.Index, includeColumn, true);
                    CurrentCell = row.Cells[nameColumn];
                    EnsureCurrentRowVisible(true);
                }
            }
        }

        /// <summary>
        /// The name column takes the width the check box leaves.
        /// </summary>
        internal override void RefreshLayout()
        {
            FitColumnToViewport(nameColumn, DataGridViewAutoSizeColumnMode.AllCells);
        }
    }
}
