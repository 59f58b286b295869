#region

using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq.Expressions;
using System.Windows.Forms;
using FilterColumn = App.Tree.ColumnFilters.FilterColumn;

#endregion

namespace BitCopy
{
    /// <summary>user control used to select small collection of search variables</summary>
    public partial class SearchVariableSelectionControl : UserControl
    {
        /// <summary>
        /// Yields only the checked entries, in list order; entries that are not FilterColumn
        /// instances would fail the cast at enumeration.
        /// </summary>
        internal IEnumerable<FilterColumn> SelectedVariables
        {
            get { foreach (FilterColumn sv in this.lbSelectedVariables.CheckedItems) yield return sv; }
        }

        /// <summary>
        /// Yields every listed entry, checked or not, so callers can tell the selection apart from
        /// the offered choices.
        /// </summary>
        internal IEnumerable<FilterColumn> AllListedVariables
        {
            get { foreach (FilterColumn sv in this.lbSelectedVariables.Items) yield return sv; }
        }
    }
}
