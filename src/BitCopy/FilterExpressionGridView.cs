using System.Collections.Generic;
using System.Windows.Forms;
using App.Tree;

namespace BitCopy
{
    /// <summary>
    /// Shows the files a filter test reports, one row per file and one column per filter column.
    /// The results are kept, so a change of columns shows them again.
    /// </summary>
    public class FilterExpressionGridView : BetterGridView
    {
        private readonly List<ColumnFilters> results = new List<ColumnFilters>();
        private List<ColumnFilters.FilterColumn> shownColumns = new List<ColumnFilters.FilterColumn>();

        /// <summary>
        /// Rebuilds the columns, each searchable, and refills the rows from the kept results;
        /// clearResults drops the results of an earlier test first.
        /// </summary>
        internal void ShowColumns(List<ColumnFilters.FilterColumn> columns, bool clearResults)
        {
            shownColumns = columns;
            if (clearResults) ClearResults();

            Rows.Clear();
            Columns.Clear();
            foreach (ColumnFilters.FilterColumn column in shownColumns)
            {
                AddFilterColumn(AddSizedTextColumn(column.Name, 100));
            }
            foreach (ColumnFilters result in results)
            {
                AddResultRow(result);
            }

            SetSearchEnabled(true);
            RefreshLayout();
        }

        /// <summary>
        /// Adds the row of one reported file; showRow scrolls it into view.
        /// </summary>
        internal void ShowResults(ColumnFilters result, bool showRow)
        {
            results.Add(result);
            int row = AddResultRow(result);
            if (showRow) EnsureRowVisible(row, true);
        }

        private int AddResultRow(ColumnFilters result)
        {
            int row = Rows.Add();
            for (int column = 0; column < shownColumns.Count; column++)
            {
                SetCellText(row, column, result.GetDisplayText(shownColumns[column]));
            }
            return row;
        }

        internal void ClearRows()
        {
            Rows.Clear();
        }

        /// <summary>
        /// Drops the kept results.
        /// </summary>
        internal void ClearResults()
        {
            results.Clear();
        }

        /// <summary>
        /// The last column takes the width the others leave.
        /// </summary>
        internal override void RefreshLayout()
        {
            FitColumnToViewport(ColumnCount - 1, DataGridViewAutoSizeColumnMode.AllCells);
        }
    }
}
