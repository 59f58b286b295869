using System.Collections.Generic;
using FilterColumn = App.Tree.ColumnFilters.FilterColumn;

namespace BitCopy {
public partial class ExtraFilterColumnsDialog {

    /// <summary>
    /// The extra columns picked; the caller passes the current ones in and reads the choice back
    /// after the dialog closes.
    /// </summary>
    internal List<FilterColumn> SelectedColumns = new List<FilterColumn>();

    /// <summary>
    /// The columns the last test shows anyway; they are not offered as extras.
    /// </summary>
    internal List<FilterColumn> AvailableColumns = new List<FilterColumn>();
}
}
