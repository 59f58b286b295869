/*
 * Shows a set of copy entries as a virtual-mode grid. Each row is a CopyNode taken by row index
 * from the wrappers list. Cell values, tooltips and colors are worked out on demand from that
 * node. A parallel dictionary, keyed by each node's target, holds the row index and the "included"
 * flag, and it is rebuilt after every reload or sort. Ticking the include checkbox spreads the
 * change to linked absolute sets, parents and children before IncludedChanged is raised.
 * BuildCopySetCollection and BuildSelectionSummary then turn the included entries into a new
 * registry and a short text. LoadRows must run before LoadCopySets, because the column indices it
 * sets are used everywhere else.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using App.Binding;
using App.Tree;
using Localization;
using Support;

namespace BitCopy
{
    /// <summary>
    /// Grid of copy entries with an optional include checkbox column, a context menu and sorting by
    /// column header.
    /// </summary>
    public class SimpleCopyWrappersGridView : BetterGridView
    {
        #region Controls
        /// <summary>
        /// Holds the context menu so that it is created together with the other designer
        /// components.
        /// </summary>
        private IContainer components;
        private ContextMenuStrip contextMenuStrip_SimpleCopyWrappers;
        private ToolStripMenuItem copyPathToolStripMenuItem;
        private ToolStripMenuItem openDirectoryInExplorerToolStripMenuItem;
        private ToolStripMenuItem viewLastResultsLogToolStripMenuItem;
        private ToolStripMenuItem findCopySettingToolStripMenuItem;
        #endregion

        /// <summary>
        /// Column selected when no earlier selection can be restored, for example after a load or
        /// when a sort loses the selected entry.
        /// </summary>
        private const int DefaultColumnIndex = 2;
        /// <summary>
        /// -1 means the include checkbox column was not created; IncludeColumnVisible tests this
        /// before any comparison with a column index.
        /// </summary>
        private int ColIncludedIndex = -1;
        /// <summary>
        /// Set by LoadRows; until then these indices are zero and do not match the real layout.
        /// </summary>
        private int ColNameIndex;
        private int ColStatusIndex;
        private int ColEnabledIndex;
        private int ColSourceStorageIndex;
        private int ColSourceIndex;
        private int ColTargetStorageIndex;
        private int ColTargetIndex;
        /// <summary>
        /// Row order of the grid: row i always shows wrappers[i]. Every cell callback indexes into
        /// this list, so it must change together with the row count and with RefreshPropsDict.
        /// </summary>
        private List<CopyNode> wrappers = new List<CopyNode>();
        /// <summary>
        /// Registry from the last LoadCopySets call; it is used to find the links that point at an
        /// absolute copy set.
        /// </summary>
        private CopySetRegistry currentCopySets;
        /// <summary>
        /// Keyed by GetTarget(), not by the CopyNode. Two wrappers over the same target share one
        /// entry, so the lookups in IsIncluded and FindWrapperRowIndex work with freshly built
        /// CopyNode objects.
        /// </summary>
        private Dictionary<object, RowState> copySetPropsDict = new Dictionary<object, RowState>();

        /// <summary>
        /// Builds only the designer parts; no columns, rows or menu click handlers exist until
        /// LoadRows runs.
        /// </summary>
        public SimpleCopyWrappersGridView()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Designer-style setup of the context menu and its four items; layout is suspended while
        /// the properties are set and resumed at the end.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            contextMenuStrip_SimpleCopyWrappers = new ContextMenuStrip(components);
            copyPathToolStripMenuItem = new ToolStripMenuItem();
            openDirectoryInExplorerToolStripMenuItem = new ToolStripMenuItem();
            viewLastResultsLogToolStripMenuItem = new ToolStripMenuItem();
            findCopySettingToolStripMenuItem = new ToolStripMenuItem();
            contextMenuStrip_SimpleCopyWrappers.SuspendLayout();
            ((ISupportInitialize)(this)).BeginInit();
            SuspendLayout();
            // 
            // contextMenuStrip_SimpleCopyWrappers
            // 
            contextMenuStrip_SimpleCopyWrappers.Items.AddRange(new ToolStripItem[]
            {
                copyPathToolStripMenuItem,
                openDirectoryInExplorerToolStripMenuItem,
                viewLastResultsLogToolStripMenuItem,
                findCopySettingToolStripMenuItem
            });
            contextMenuStrip_SimpleCopyWrappers.Name = StringTable.ContextMenuName();
            contextMenuStrip_SimpleCopyWrappers.ShowImageMargin = false;
            contextMenuStrip_SimpleCopyWrappers.Size = new Size(160, 92);
            // 
            // copyPathToolStripMenuItem
            // 
            copyPathToolStripMenuItem.Name = StringTable.CopyPathItemName();
            copyPathToolStripMenuItem.Size = new Size(159, 22);
            copyPathToolStripMenuItem.Text = StringTable.CopyPathItemText();
            copyPathToolStripMenuItem.ToolTipText = StringTable.CopyPathItemTip();
            // 
            // openDirectoryInExplorerToolStripMenuItem
            // 
            openDirectoryInExplorerToolStripMenuItem.Name = StringTable.OpenInExplorerItemName();
            openDirectoryInExplorerToolStripMenuItem.Size = new Size(159, 22);
            openDirectoryInExplorerToolStripMenuItem.Text = StringTable.OpenInExplorerItemText();
            openDirectoryInExplorerToolStripMenuItem.ToolTipText = StringTable.OpenInExplorerItemTip();
            // 
            // viewLastResultsLogToolStripMenuItem
            // 
            viewLastResultsLogToolStripMenuItem.Name = StringTable.ViewLogItemName();
            viewLastResultsLogToolStripMenuItem.Size = new Size(159, 22);
            viewLastResultsLogToolStripMenuItem.Text = StringTable.ViewLogItemText();
            viewLastResultsLogToolStripMenuItem.ToolTipText = StringTable.ViewLogItemTip();
            // 
            // findCopySettingToolStripMenuItem
            // 
            findCopySettingToolStripMenuItem.Name = StringTable.FindDefinitionItemName();
            findCopySettingToolStripMenuItem.Size = new Size(159, 22);
            findCopySettingToolStripMenuItem.Text = StringTable.FindDefinitionItemText();
            // 
            // RowTemplate
            // 
            RowTemplate.Height = 20;
            contextMenuStrip_SimpleCopyWrappers.ResumeLayout(false);
            ((ISupportInitialize)(this)).EndInit();
            ResumeLayout(false);
        }

        /// <summary>
        /// True only after LoadRows has created the include column.
        /// </summary>
        private bool IncludeColumnVisible
        {
            get { return ColIncludedIndex > -1; }
        }

        #region Initialization
        /// <summary>
        /// Rebuilds the column layout from nothing and turns on virtual mode, so cell values come
        /// from OnCellValueNeeded. The Click handlers are added on each call, so a second call
        /// without UnwireMenuEvents in between subscribes them twice. Column order is: include
        /// (optional), status, name, enabled, source storage, source, target storage, target. The
        /// stored indices are whatever the Add helpers return.
        /// </summary>
        internal void LoadRows(bool includeCheckbox = true)
        {
            VirtualMode = true;

            copyPathToolStripMenuItem.Click += copyPathToolStripMenuItem_Click;
            openDirectoryInExplorerToolStripMenuItem.Click += openDirectoryInExplorerToolStripMenuItem_Click;
            viewLastResultsLogToolStripMenuItem.Click += viewLastResultsLogToolStripMenuItem_Click;

            Rows.Clear();
            Columns.Clear();

            // Without the checkbox column, ColIncludedIndex stays -1, and including or excluding
            // entries through the grid is turned off.
            if (includeCheckbox)
            {
                ColIncludedIndex = AddCheckBoxColumnFixedWithTip(StringTable.IncludeColumnHeader(), 30, StringTable.IncludeColumnTip(), true);
            }

            ColStatusIndex = AddImageColumn(string.Empty, 24, DataGridViewImageCellLayout.Normal);
            SetColumnAutoSizeFlag(ColStatusIndex, false);
            SetColumnToolTip(ColStatusIndex, StringTable.StatusColumnTip());

            ColNameIndex = AddSizedTextColumnWithMinWidth(StringTable.NameColumnHeader(), 200, 20);
            SetColumnToolTip(ColNameIndex, StringTable.NameColumnTip());

            ColEnabledIndex = AddCheckBoxColumnFixedWithTip(StringTable.FlagColumnHeader(), 60, StringTable.FlagColumnTip(), false);


            ColSourceStorageIndex = AddImageColumn(string.Empty, 20, DataGridViewImageCellLayout.Normal);
            SetColumnAutoSizeFlag(ColSourceStorageIndex, false);
            SetColumnToolTip(ColSourceStorageIndex, StringTable.SourceStorageColumnTip());

            ColSourceIndex = AddSizedTextColumnWithMinWidth(StringTable.SourceColumnHeader(), 200, 20);
            // The source and target path columns use the same tooltip suffix after a line break.
            SetColumnToolTip(ColSourceIndex, StringTable.SourceColumnTip() + System.Environment.NewLine + StringTable.PathColumnTipSuffix());
            SetColumnAutoSizeFlag(ColSourceIndex, false);

            ColTargetStorageIndex = AddImageColumn(string.Empty, 20, DataGridViewImageCellLayout.Normal);
            SetColumnAutoSizeFlag(ColTargetStorageIndex, false);
            SetColumnToolTip(ColTargetStorageIndex, StringTable.TargetStorageColumnTip());

            ColTargetIndex = AddSizedTextColumnWithMinWidth(StringTable.TargetColumnHeader(), 200, 20);
            SetColumnToolTip(ColTargetIndex, StringTable.TargetColumnTip() + System.Environment.NewLine + StringTable.PathColumnTipSuffix());
            SetColumnAutoSizeFlag(ColTargetIndex, false);

            RefreshLayout();
        }

        internal void ApplyTooltipSettings()
        {
            // Cell tooltips and menu-item tooltips are both turned on or off by the
            // ShowTrayNotifications setting.
            ShowCellToolTips = contextMenuStrip_SimpleCopyWrappers.ShowItemToolTips = CopyScheduler.Config.ShowTrayNotifications;
        }
        #endregion
        #region Events
        /// <summary>
        /// Runs OpenSourceInExplorer on the current entry; that call beeps if there is no entry or
        /// the path cannot be opened.
        /// </summary>
        private void copyPathToolStripMenuItem_Click(object sender, EventArgs e)
        {
            OpenSourceInExplorer();
        }
        private void openDirectoryInExplorerToolStripMenuItem_Click(object sender, EventArgs e)
        {
            OpenTargetInExplorer();
        }
        /// <summary>
        /// For a link row, moves the selection to the absolute copy set the link points at. If the
        /// target cannot be found, nothing happens, and no beep is made. A beep is made only when
        /// there is no current entry or the entry is not a link.
        /// </summary>
        private void viewLastResultsLogToolStripMenuItem_Click(object sender, EventArgs e)
        {
            CopyNode selectedWrapper = GetCurrentEntry();
            if (selectedWrapper != null)
            {
                CopySetLink link = selectedWrapper.GetTarget() as CopySetLink;
                if (link != null)
                {
                    CopyNode lookupWrapper = GetLookupWrapper(link);
                    if (lookupWrapper != null)
                    {
                        SelectEntry(lookupWrapper);
                    }
                    return;
                }
            }
            CopyScheduler.BeepNotice(true);
        }

        /// <summary>
        /// On a right click over a data row, the row is selected first, so that GetCurrentEntry,
        /// used by the menu handlers, returns the clicked node. The menu is then rebuilt for that
        /// node and shown at the cursor.
        /// </summary>
        protected override void OnCellMouseClick(DataGridViewCellMouseEventArgs e)
        {
            base.OnCellMouseClick(e);

            if (e.Button == MouseButtons.Right && e.RowIndex >= 0)
            {
                SelectRowColumn(e.RowIndex, e.ColumnIndex);

                CopyNode w = wrappers[e.RowIndex];
                SetupContextMenuStrip(w);
                contextMenuStrip_SimpleCopyWrappers.Show(Cursor.Position.X, Cursor.Position.Y);
            }
        }

        /// <summary>
        /// Changes the menu to fit the node. The path items are hidden for groups, and for other
        /// nodes their tooltips show the full paths. The log item is shown only for links. The
        /// "find" submenu gets one entry per link that refers to an absolute copy set.
        /// </summary>
        private void SetupContextMenuStrip(CopyNode w)
        {
            copyPathToolStripMenuItem.Visible = openDirectoryInExplorerToolStripMenuItem.Visible = !w.IsGroup();
            if (!w.IsGroup())
            {
                string prefix = StringTable.PathTipPrefix() + System.Environment.NewLine;
                copyPathToolStripMenuItem.ToolTipText = prefix + w.GetFullSourcePath();
                openDirectoryInExplorerToolStripMenuItem.ToolTipText = prefix + w.GetFullTargetPath();
            }
            viewLastResultsLogToolStripMenuItem.Visible = w.IsLink();


            // Handlers on the old dropdown items are removed before the list is cleared, so that
            // discarded items do not keep this grid's handler.
            foreach (ToolStripMenuItem item in findCopySettingToolStripMenuItem.DropDownItems)
            {
                item.Click -= findCopySettingToolStripMenuItem_Item_Click;
            }
            findCopySettingToolStripMenuItem.DropDownItems.Clear();
            bool hasLinks = false;
            AbsoluteCopySet absoluteCopySet;
            if ((absoluteCopySet = w.GetTarget() as AbsoluteCopySet) != null)
            {
                // Each link becomes a submenu item whose Tag holds the link; the click handler
                // reads the link back from there.
                List<CopySetLink> links = currentCopySets.FindLinksToCopySet(absoluteCopySet.Id);
                foreach (CopySetLink link in links)
                {
                    ToolStripMenuItem item = new ToolStripMenuItem()
                    {
                        Name = link.Id + StringTable.MenuItemNameSuffix(),
                        Size = new Size(159, 22),
                        Text = link.Id,
                        Tag = link
                    };
                    item.Click += findCopySettingToolStripMenuItem_Item_Click;
                    findCopySettingToolStripMenuItem.DropDownItems.Add(item);
                }
                if (links.Count > 0) hasLinks = true;
            }
            // Hidden when the node is not an absolute set or when no link points at it, so the
            // submenu never opens empty.
            findCopySettingToolStripMenuItem.Visible = hasLinks;
        }

        /// <summary>
        /// Selects the row whose target id equals the id of the link stored in the clicked item's
        /// Tag; if no row matches, nothing is selected.
        /// </summary>
        private void findCopySettingToolStripMenuItem_Item_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem item;
            if ((item = sender as ToolStripMenuItem) != null)
            {
                CopySetLink link;
                if ((link = item.Tag as CopySetLink) != null)
                {
                    SelectEntryByKey(link.Id);
                }
            }
        }
        /// <summary>
        /// A click on the include checkbox toggles inclusion for that row's node; clicks in other
        /// columns only get the base handling.
        /// </summary>
        protected override void OnCellContentClick(DataGridViewCellEventArgs e)
        {
            base.OnCellContentClick(e);
            int index = e.RowIndex;
            if (index >= 0)
            {
                CopyNode wrapper = wrappers[index];
                if (IncludeColumnVisible && e.ColumnIndex == ColIncludedIndex)
                {
                    ToggleIncludedInOperation(wrapper);
                }
            }
        }
        /// <summary>
        /// Skips the base double-click handling when the current cell is in the include checkbox
        /// column, so that a double click there only toggles the box through the content clicks.
        /// </summary>
        protected override void OnCellContentDoubleClick(DataGridViewCellEventArgs e)
        {
            if (GetCurrentEntry() != null && CurrentCell != null && IncludeColumnVisible && CurrentCell.ColumnIndex == ColIncludedIndex)
            {
                return;
            }
            base.OnCellContentDoubleClick(e);
        }
        /// <summary>
        /// Tooltips by column: status gives the kind label; name gives a note for links; the
        /// storage columns give name and size; the path columns explain, for links only, when the
        /// link's path differs from the path of the set it points at.
        /// </summary>
        protected override void OnCellToolTipTextNeeded(DataGridViewCellToolTipTextNeededEventArgs e)
        {
            if (!CellCoordsInRange(e.RowIndex, e.ColumnIndex)) return;
            CopyNode wrapper = wrappers[e.RowIndex];
            if (e.ColumnIndex == ColStatusIndex)
            {
                e.ToolTipText = wrapper.GetKindLabel();
                return;
            }
            else if (e.ColumnIndex == ColNameIndex)
            {
                if (wrapper.GetTarget() is CopySetLink)
                {
                    e.ToolTipText = StringTable.LinkNameTip();
                }
                return;
            }
            else if (e.ColumnIndex == ColSourceStorageIndex)
            {
                CopyItem sourceStorage = wrapper.GetSourceItem();
                if (sourceStorage != null)
                {
                    e.ToolTipText = StringTable.StorageTipPrefix() + sourceStorage.DisplayName() + StringTable.StorageTipSeparator() + sourceStorage.FormatSize();
                }
                return;
            }
            else if (e.ColumnIndex == ColSourceIndex)
            {
                CopySetLink link;
                if ((link = wrapper.GetTarget() as CopySetLink) != null)
                {
                    CopyNode lookupWrapper = GetLookupWrapper(link);
                    // A mismatch is a plain string inequality between the link's own source path
                    // and the source directory of the absolute set it points at. OnCellFormatting
                    // colors the same cells blue.
                    if (lookupWrapper != null && link.GetSourcePath() != lookupWrapper.GetSourceDirectory())
                    {
                        e.ToolTipText = StringTable.SourceMismatchTip() + System.Environment.NewLine + StringTable.SourceMismatchDetail() + lookupWrapper.GetSourceRoot() + StringTable.GetString158();
                    }
                    return;
                }
            }
            else if (e.ColumnIndex == ColTargetStorageIndex)
            {
                CopyItem targetStorage = wrapper.GetTargetItem();
                if (targetStorage != null)
                {
                    e.ToolTipText = StringTable.StorageTipPrefix() + targetStorage.DisplayName() + StringTable.StorageTipSeparator() + targetStorage.FormatSize();
                }
                return;
            }
            else if (e.ColumnIndex == ColTargetIndex)
            {
                CopySetLink link;
                if ((link = wrapper.GetTarget() as CopySetLink) != null)
                {
                    CopyNode lookupWrapper = GetLookupWrapper(link);
                    if (lookupWrapper != null && link.GetTargetPath() != lookupWrapper.GetTargetDirectory())
                    {
                        e.ToolTipText = StringTable.TargetMismatchTip() + System.Environment.NewLine + StringTable.TargetMismatchDetail() + lookupWrapper.GetTargetRoot() + StringTable.GetString158();
                    }
                }
            }
        }

        /// <summary>
        /// Checks the position against both the grid and the wrappers list, because the row count
        /// and the list can differ for a moment during a reload or sort.
        /// </summary>
        private bool CellCoordsInRange(int rowIndex, int columnIndex)
        {
            return rowIndex < Rows.Count && rowIndex >= 0 
                && columnIndex < Columns.Count && columnIndex >= 0 
                && wrappers != null && rowIndex < wrappers.Count;
        }

        internal void InvalidateGrid()
        {
            this.Invalidate();
        }
        /// <summary>
        /// Virtual-mode value callback. Cell colors are reset on every call, and then one value is
        /// picked by column: a bool for the checkbox columns, an image for status and storage, and
        /// text for the name and path columns.
        /// </summary>
        protected override void OnCellValueNeeded(DataGridViewCellValueEventArgs e)
        {
            if (!CellCoordsInRange(e.RowIndex, e.ColumnIndex)) return;
            DataGridViewCell cell = Rows[e.RowIndex].Cells[e.ColumnIndex];
            cell.Style.ForeColor = cellForeColor;
            cell.Style.BackColor = BackgroundColor;

            CopyNode wrapper = wrappers[e.RowIndex];
            string cellText = string.Empty;

            // The include column is checked first because, when it is absent, ColIncludedIndex is
            // -1 and cannot match any real column.
            if (IncludeColumnVisible && e.ColumnIndex == ColIncludedIndex)
            {
                e.Value = IsIncluded(wrapper);
                return;
            }
            if (e.ColumnIndex == ColStatusIndex)
            {
                e.Value = CopySetResources.Instance.GetImage(wrapper);
                return;
            }
            else if (e.ColumnIndex == ColNameIndex)
            {
                string name = wrapper.GetFullPath();
                CopySetLink link;
                if ((link = wrapper.GetTarget() as CopySetLink) != null)
                {
                    name = StringTable.LinkNamePrefix() + name;
                    // The occurrence count is added only for links used more than once; a link
                    // with LinkCount 3 shows the prefix, its path, and the format filled with 3.
                    if (link.LinkCount > 1)
                    {
                        name += string.Format(StringTable.OccurrencesFormat(), link.LinkCount);
                    }
                }
                e.Value = name;
                return;
            }
            else if (e.ColumnIndex == ColEnabledIndex)
            {
                e.Value = wrapper.IsEnabled();
                return;
            }
            else if (e.ColumnIndex == ColSourceIndex)
            {
                e.Value = cellText + wrapper.GetSourceRoot();
                return;
            }
            else if (e.ColumnIndex == ColSourceStorageIndex)
            {
                e.Value = FileStorageResources.Instance.GetIcon(wrapper.GetSourceItem());
                return;
            }
            else if (e.ColumnIndex == ColTargetStorageIndex)
            {
                e.Value = FileStorageResources.Instance.GetIcon(wrapper.GetTargetItem());
                return;
            }
            else if (e.ColumnIndex == ColTargetIndex)
            {
                e.Value = cellText + wrapper.GetTargetRoot();
                return;
            }
        }

        /// <summary>
        /// Colors link path cells blue when they differ from the directory of the set they point
        /// at. The range check is done only for non-null values, and the base formatter always runs
        /// afterwards.
        /// </summary>
        protected override void OnCellFormatting(DataGridViewCellFormattingEventArgs e)
        {
            if (e.Value != null)
            {
                if (!CellCoordsInRange(e.RowIndex, e.ColumnIndex)) return;
                CopyNode wrapper = wrappers[e.RowIndex];

                Color foreColor = Color.Blue;
                if (e.ColumnIndex == ColSourceIndex)
                {
                    CopySetLink link;
                    if ((link = wrapper.GetTarget() as CopySetLink) != null)
                    {
                        CopyNode lookupWrapper = GetLookupWrapper(link);
                        if (lookupWrapper != null && link.GetSourcePath() != lookupWrapper.GetSourceDirectory())
                        {
                            e.CellStyle.ForeColor = foreColor;
                        }
                    }
                }
                else if (e.ColumnIndex == ColTargetIndex)
                {
                    CopySetLink link;
                    if ((link = wrapper.GetTarget() as CopySetLink) != null)
                    {
                        CopyNode lookupWrapper = GetLookupWrapper(link);
                        if (lookupWrapper != null && link.GetTargetPath() != lookupWrapper.GetTargetDirectory())
                        {
                            e.CellStyle.ForeColor = foreColor;
                        }
                    }
                }
            }
            base.OnCellFormatting(e);
        }

        /// <summary>
        /// Replaces wrappers with a new order built from SortableEntries. RefreshPropsDict must
        /// follow, or the stored row indices point at the wrong rows.
        /// </summary>
        private void SortWrappers<T>(Func<CopyNode, T> func, bool descendingOrder)
        {
            wrappers = CopySetRegistry.SortDepthFirst<T>(SortableEntries, func, descendingOrder);
        }
        /// <summary>
        /// Makes a sort key of the lower-cased column value plus a separator plus the lower-cased
        /// display path, so rows with equal values stay in path order. For a bool column, true
        /// gives "true", then the separator, then the path.
        /// </summary>
        private void SortWrappersWithSet<T>(Func<CopyNode, T> func, bool descendingOrder)
        {
            Func<CopyNode, string> stringFunc = (w) => (func(w).ToString().ToLower() + StringTable.GetString112() + w.GetDisplayPath().ToLower());
            this.SortWrappers(stringFunc, descendingOrder);
        }

        /// <summary>
        /// Remembers the selected node and column, flips the sort direction of the clicked column,
        /// and sorts. It then rebuilds the row-index map and puts the selection back on the same
        /// target. If that target is gone, the selection moves to row 0.
        /// </summary>
        protected override void OnColumnHeaderMouseClick(DataGridViewCellMouseEventArgs e)
        {
            base.OnColumnHeaderMouseClick(e);

            CopyNode selectedWrapper = null;
            int selectedColumn = -1;
            if (CurrentRow != null && CurrentRow.Index > -1 && CurrentRow.Index < wrappers.Count)
            {
                selectedWrapper = wrappers[CurrentRow.Index];
                selectedColumn = CurrentCell.ColumnIndex;
            }
            ReverseColumnSortParams(e.ColumnIndex);
            bool descending = !IsColumnAscending(e.ColumnIndex);
            // Checked first, so that when there is no checkbox column the -1 index never matches a
            // real column.
            if (IncludeColumnVisible && e.ColumnIndex == ColIncludedIndex)
            {
                SortWrappersWithSet<bool>(IsIncludedProperty, descending);
            }
            else if (e.ColumnIndex == ColStatusIndex)
            {
                SortWrappersWithSet<string>(w => w.GetKindLabel(), descending);
            }
            else if (e.ColumnIndex == ColNameIndex)
            {
                SortWrappers<string>((w) => w.GetDisplayPath(), descending);
            }
            else if (e.ColumnIndex == ColEnabledIndex)
            {
                SortWrappersWithSet<bool>((w) => w.IsEnabled(), descending);
            }
            else if (e.ColumnIndex == ColSourceStorageIndex)
            {
                SortWrappersWithSet<string>((w) => ((int)FileStorageResources.Instance.GetImageIndex(w.GetSourceItem())).ToString(), descending);
            }
            else if (e.ColumnIndex == ColSourceIndex)
            {
                SortWrappersWithSet<string>((w) => w.GetSourceRoot(), descending);
            }
            else if (e.ColumnIndex == ColTargetStorageIndex)
            {
                SortWrappersWithSet<string>((w) => ((int)FileStorageResources.Instance.GetImageIndex(w.GetTargetItem())).ToString(), descending);
            }
            else if (e.ColumnIndex == ColTargetIndex)
            {
                SortWrappersWithSet<string>((w) => w.GetTargetRoot(), descending);
            }
            else
            {
                // don't do anything if another column was clicked
                return;
            }

            // Row indices change after a sort; the Included flags are carried over by target, so
            // ticked entries stay ticked.
            RefreshPropsDict();

            if (selectedWrapper != null && copySetPropsDict.ContainsKey(selectedWrapper.GetTarget()))
            {
                SelectRowColumn(copySetPropsDict[selectedWrapper.GetTarget()].RowIndex, selectedColumn);
            }
            else
            {
                SelectRowColumn(0, DefaultColumnIndex);
            }
            this.Invalidate();
        }

        /// <summary>
        /// Only nodes whose target is an absolute copy set or a group are passed to the sort; nodes
        /// of other kinds, such as links, are left out of this sequence.
        /// </summary>
        private IEnumerable<CopyNode> SortableEntries
        {
            get
            {
                foreach (CopyNode w in wrappers)
                {
                    if (w.GetTarget() is AbsoluteCopySet)
                    {
                        yield return w;
                    }
                    if (w.GetTarget() is CopyGroup)
                    {
                        yield return w;
                    }
                }
            }
        }

        /// <summary>
        /// Undoes the three Click subscriptions made by LoadRows.
        /// </summary>
        internal void UnwireMenuEvents()
        {
            copyPathToolStripMenuItem.Click -= copyPathToolStripMenuItem_Click;
            openDirectoryInExplorerToolStripMenuItem.Click -= openDirectoryInExplorerToolStripMenuItem_Click;
            viewLastResultsLogToolStripMenuItem.Click -= viewLastResultsLogToolStripMenuItem_Click;
        }
        /// <summary>
        /// Replaces the grid contents with the registry's entries sorted by display path. Drawing
        /// is suspended and a busy scope is held while rows are recreated. The prop map is rebuilt
        /// with new rows, and the first row is selected.
        /// </summary>
        internal void LoadCopySets(CopySetRegistry copySetList)
        {
            currentCopySets = copySetList;
            List<CopyNode> wrappersToApply = copySetList.SortAllEntries<string>(w => w.GetDisplayPath(), false);
            SetColumnSortParams(ColNameIndex, true);

            SuspendDrawing();
            BusyScope busy = new BusyScope(this.FindForm(), false);

            // CurrentCell is cleared before Rows.Clear so no current cell refers to a row that is
            // about to be removed.
            CurrentCell = null;
            Rows.Clear();
            wrappers = wrappersToApply;
            SetColumnSortParams(-1, true);
            AddRows(wrappers.Count);
            RefreshPropsDict();
            RefreshLayout();
            SelectRowColumn(0, DefaultColumnIndex);

            busy.End();

            ResumeDrawing(false);
        }

        /// <summary>
        /// Builds a new target-to-row map from the current wrappers order. Included flags are kept
        /// for targets that already had an entry, and new targets start unticked. Dictionary.Add
        /// throws if two nodes in wrappers share the same target object.
        /// </summary>
        private void RefreshPropsDict()
        {
            Dictionary<object, RowState> newPropsDict = new Dictionary<object, RowState>();
            for (int i = 0; i < wrappers.Count; i++)
            {
                object o = wrappers[i].GetTarget();
                newPropsDict.Add(o, new RowState {
                    RowIndex = i,
                    Included = copySetPropsDict.ContainsKey(o) && copySetPropsDict[o].Included
                });
            }
            copySetPropsDict = newPropsDict;
        }

        /// <summary>
        /// Opens the current node's full source path; a missing selection or a failed open makes a
        /// beep.
        /// </summary>
        internal void OpenSourceInExplorer()
        {
            CopyNode selectedWrapper = GetCurrentEntry();
            if (selectedWrapper == null || !Utilities.OpenPathInExplorer(selectedWrapper.GetFullSourcePath())) CopyScheduler.BeepNotice(true);
        }
        internal void OpenTargetInExplorer()
        {
            CopyNode selectedWrapper = GetCurrentEntry();
            if (selectedWrapper == null || !Utilities.OpenPathInExplorer(selectedWrapper.GetFullTargetPath())) CopyScheduler.BeepNotice(true);
        }

        /// <summary>
        /// Double-click actions by column: on the name of a link it jumps to the linked absolute
        /// set, and on a path column it raises DirectoryRequested. Any other column beeps.
        /// </summary>
        protected override void OnCellDoubleClick(DataGridViewCellEventArgs e)
        {
            if (e.RowIndex >= 0)
            {
                CopyNode wrapper = GetCurrentEntry();
                if (wrapper != null)
                {
                    if (e.ColumnIndex == ColNameIndex)
                    {
                        CopySetLink link;
                        if ((link = wrapper.GetTarget() as CopySetLink) != null)
                        {
                            // If GetLookupWrapper returns null, SelectEntry finds no row (-1) and
                            // the selection is left as it is.
                            SelectEntry(GetLookupWrapper(link));
                            return;
                        }
                    }
                    else if (e.ColumnIndex == ColSourceIndex)
                    {
                        OpenDirectoryInExplorer(wrapper, CopySet.DirectoryType.Source);
                        return;
                    }
                    else if (e.ColumnIndex == ColTargetIndex)
                    {
                        OpenDirectoryInExplorer(wrapper, CopySet.DirectoryType.Target);
                        return;
                    }
                    CopyScheduler.BeepNotice(true);
                }
            }
        }

        /// <summary>
        /// Returns the first node in wrappers whose target is an absolute copy set with the same Id
        /// as link.CopySetId, or null if there is none.
        /// </summary>
        private CopyNode GetLookupWrapper(CopySetLink link)
        {
            CopyNode lookForWrapper = wrappers.Find(delegate (CopyNode w) {
                AbsoluteCopySet absoluteCopySet2;
                if ((absoluteCopySet2 = w.GetTarget() as AbsoluteCopySet) != null)
                    return absoluteCopySet2.Id == link.CopySetId;
                return false;
            });
            if (lookForWrapper != null && lookForWrapper.GetTarget() is AbsoluteCopySet) return lookForWrapper;
            return null;
        }

        /// <summary>
        /// Position pairs out of range, including the -1 that lookups return, are ignored silently,
        /// so callers need not check first.
        /// </summary>
        private void SelectRowColumn(int r, int c = DefaultColumnIndex)
        {
            if (CellCoordsInRange(r, c))
            {
                DataGridViewRow row = Rows[r];
                row.Selected = true;
                CurrentCell = row.Cells[c];
                EnsureCurrentRowVisible(true);
            }
        }
        internal int SelectEntry(CopyNode wrapper)
        {
            int rowIndex = FindWrapperRowIndex(wrapper);
            SelectRowColumn(rowIndex);
            return rowIndex;
        }
        /// <summary>
        /// Selects the first node whose target id equals id and returns its row, or -1 when no node
        /// matches.
        /// </summary>
        internal int SelectEntryByKey(string id)
        {
            int rowIndex = -1;
            foreach (CopyNode wrapper in wrappers)
            {
                if (wrapper.GetTargetId() == id)
                {
                    rowIndex = FindWrapperRowIndex(wrapper);
                    SelectRowColumn(rowIndex);
                    break;
                }
            }
            return rowIndex;
        }
        /// <summary>
        /// Returns null when there is no current row or when its index is past the end of wrappers,
        /// for example while a reload is under way.
        /// </summary>
        internal CopyNode GetCurrentEntry()
        {
            CopyNode selectedWrapper = null;
            if (CurrentRow != null && CurrentRow.Index < wrappers.Count) selectedWrapper = wrappers[CurrentRow.Index];
            return selectedWrapper;
        }
        /// <summary>
        /// Returns the index of the wrapper in the rows list.
        /// </summary>
        /// <returns>The index of the wrapper in the rows list.</returns>
        private int FindWrapperRowIndex(CopyNode w)
        {
            // The lookup goes by target, so a new CopyNode built over a target already in the grid
            // still finds its row.
            if (w != null && copySetPropsDict.ContainsKey(w.GetTarget()))
            {
                return copySetPropsDict[w.GetTarget()].RowIndex;
            }
            return -1;
        }

        /// <summary>
        /// Only the last (target path) column is stretched to fill the visible width.
        /// </summary>
        internal override void RefreshLayout()
        {
            FitColumnToViewport(ColTargetIndex, DataGridViewAutoSizeColumnMode.AllCells);
        }
        /// <summary>
        /// Builds a separate registry from the included entries. Absolute sets and groups are
        /// copied through their serialized forms, so later edits to the result do not reach the
        /// grid's objects. Included links are not added by themselves; they survive only inside
        /// their group. IsIncluded throws if a node's target has no entry in copySetPropsDict.
        /// </summary>
        internal CopySetRegistry BuildCopySetCollection()
        {
            CopySetRegistry registry = new CopySetRegistry();
            foreach (CopyNode w in wrappers)
            {
                if (IsIncluded(w))
                {
                    AbsoluteCopySet absoluteCopySet;
                    CopyGroup group;
                    if ((absoluteCopySet = w.GetTarget() as AbsoluteCopySet) != null)
                    {
                        registry.AbsoluteCopySets.Add(new AbsoluteCopySet(absoluteCopySet.ToConfigString()));
                    }
                    else if ((group = w.GetTarget() as CopyGroup) != null)
                    {
                        CopyGroup newGroup = new CopyGroup(group.Serialize());
                        foreach (CopySetLink link in group.Links)
                        {
                            // Each link of an included group must be a key in copySetPropsDict, or
                            // IsIncluded throws.
                            if (!IsIncluded(new CopyNode(link)))
                            {
                                // Unticked links are removed from the copy by matching Id; the
                                // source group's Links list is left unchanged.
                                CopySetLink thisLink = newGroup.Links.Find(delegate (CopySetLink other) {
                                    return other.Id == link.Id;
                                });
                                if (thisLink != null) newGroup.Links.Remove(thisLink);
                            }
                        }
                        registry.CopyGroups.Add(newGroup);
                    }
                }
            }
            return registry;
        }
        /// <summary>
        /// Counts included absolute sets, groups and links, joins the non-zero counts with a
        /// separator, and adds a suffix. For 2 sets and 1 link it gives the set count, the
        /// separator, the link count and the suffix; with nothing included it returns an empty
        /// string.
        /// </summary>
        internal string BuildSelectionSummary()
        {
            List<CopyNode> wrapperList = GetIncludedEntries();
            int nAbs = wrapperList.FindAll((CopyNode w) => w.GetTarget() is AbsoluteCopySet).Count;
            int nGroups = wrapperList.FindAll((CopyNode w) => w.GetTarget() is CopyGroup).Count;
            int nLinks = wrapperList.FindAll((CopyNode w) => w.GetTarget() is CopySetLink).Count;
            string s = string.Empty;
            // The ?? fallback is used only if FormatCount returns null for the set count.
            if (nAbs > 0) s = TextHelper.FormatCount(StringTable.CopySetCountFormat(), nAbs) ?? StringTable.GetString10();
            if (nGroups > 0)
            {
                if (!TextHelper.IsNullOrEmpty(s)) s += StringTable.GetString33();
                s += TextHelper.FormatCount(StringTable.GroupCountFormat(), nGroups);
            }
            if (nLinks > 0)
            {
                if (!TextHelper.IsNullOrEmpty(s)) s += StringTable.GetString33();
                s += TextHelper.FormatCount(StringTable.LinkCountFormat(), nLinks);
            }
            if (!TextHelper.IsNullOrEmpty(s)) s += StringTable.SummarySuffix();
            return s;
        }
        /// <summary>
        /// Throws KeyNotFoundException when the node's target is not in the map, so only nodes
        /// shown in the grid, or built over the same targets, may be passed.
        /// </summary>
        private bool IsIncluded(CopyNode w)
        {
            return copySetPropsDict[w.GetTarget()].Included;
        }
        /// <summary>
        /// Keeps links and absolute sets in step. Ticking a link also ticks the set it points at.
        /// Unticking an absolute set also unticks every link to it in currentCopySets. Only after
        /// that is this node's own flag stored and its checkbox cell redrawn.
        /// </summary>
        private void SetIncluded(CopyNode w, bool b)
        {
            if (b)
            {
                CopySetLink link;
                if ((link = w.GetTarget() as CopySetLink) != null)
                {
                    CopyNode absoluteWrapper = GetLookupWrapper(link);
                    if (absoluteWrapper != null)
                    {
                        // This recursion stops after one step: the target found is an absolute
                        // set, and ticking an absolute set does not look for any more links.
                        SetIncluded(absoluteWrapper, true);
                    }
                }
            }
            else if (!b)
            {
                AbsoluteCopySet absoluteCopySet;
                if ((absoluteCopySet = w.GetTarget() as AbsoluteCopySet) != null)
                {
                    foreach (CopySetLink link in currentCopySets.FindLinksToCopySet(absoluteCopySet.Id))
                        SetIncluded(new CopyNode(link), false);
                }
            }
            copySetPropsDict[w.GetTarget()].Included = b;
            InvalidateCell(ColIncludedIndex, copySetPropsDict[w.GetTarget()].RowIndex);
        }

        /// <summary>
        /// Applies the flag to the node and then, depth first, to every node returned by
        /// GetLinkedChildren.
        /// </summary>
        private void SetIncludedRecurseChildren(CopyNode w, bool b)
        {
            SetIncluded(w, b);
            foreach (CopyNode wChild in w.GetLinkedChildren())
            {
                SetIncludedRecurseChildren(wChild, b);
            }
        }

        /// <summary>
        /// Applies the flag to each ancestor up to the root; the node itself is not changed.
        /// </summary>
        private void SetIncludedRecurseUptree(CopyNode w, bool b)
        {
            for (CopyNode wParent = w.GetParent(); wParent != null; wParent = wParent.GetParent())
            {
                SetIncluded(wParent, b);
            }
        }

        /// <summary>
        /// Ticking includes the node, every ancestor and every descendant. Unticking changes only
        /// the node and its descendants, so parents stay included. IncludedChanged is raised once,
        /// after all changes.
        /// </summary>
        private void ToggleIncludedInOperation(CopyNode w)
        {
            bool adding = !IsIncluded(w);
            if (adding)
            {
                SetIncluded(w, adding);
                SetIncludedRecurseUptree(w, true);
                SetIncludedRecurseChildren(w, true);
            }
            else
            {
                SetIncludedRecurseChildren(w, false);
            }
            RaiseIncludedChangedEvent();
        }

        /// <summary>
        /// Sets every row's flag directly, without the link/absolute spreading done by SetIncluded,
        /// and redraws the whole column. It does nothing when there is no include column, beeps on
        /// an empty grid, and does not raise IncludedChanged.
        /// </summary>
        internal void SetAllIncluded(bool b)
        {
            if (IncludeColumnVisible)
            {
                if (wrappers.Count > 0)
                {
                    foreach (CopyNode w in wrappers)
                    {
                        copySetPropsDict[w.GetTarget()].Included = b;
                    }
                    InvalidateColumn(ColIncludedIndex);
                }
                else
                {
                    CopyScheduler.BeepNotice(true);
                }
            }
        }

        /// <summary>
        /// Number of rows whose Included flag is set.
        /// </summary>
        internal int CountIncluded()
        {
            return wrappers.FindAll(IsIncludedIt2).Count;
        }
        /// <summary>
        /// Included nodes in the current row order.
        /// </summary>
        internal List<CopyNode> GetIncludedEntries()
        {
            List<CopyNode> wrapperList = new List<CopyNode>();
            foreach (CopyNode w in wrappers)
            {
                if (copySetPropsDict[w.GetTarget()].Included) wrapperList.Add(w);
            }
            return wrapperList;
        }

        /// <summary>
        /// Raised after a checkbox toggle, once all related entries have been updated.
        /// </summary>
        internal event EventHandler IncludedChanged;
        protected void RaiseIncludedChangedEvent()
        {
            if (IncludedChanged != null) IncludedChanged(this, new EventArgs());
        }


        /// <summary>
        /// Raised by a double click on a source or target path cell; opening the directory is left
        /// to the subscribers.
        /// </summary>
        internal event EventHandler<DirectoryEventArgs> DirectoryRequested;
        private void RaiseOpenDirectoryCalledEvent(DirectoryEventArgs e)
        {
            if (DirectoryRequested != null) DirectoryRequested(this, e);
        }

        private void OpenDirectoryInExplorer(CopyNode wrapper, CopySet.DirectoryType dir)
        {
            RaiseOpenDirectoryCalledEvent(new DirectoryEventArgs(wrapper, dir));
        }
        #endregion

        #region Properties
        /// <summary>
        /// Same lookup as IsIncluded, written as a Func&lt;CopyNode, bool&gt; so it can serve as a
        /// sort key.
        /// </summary>
        private bool IsIncludedProperty(CopyNode wrapper)
        {
            return copySetPropsDict[wrapper.GetTarget()].Included;
        }
        /// <summary>
        /// Same lookup again, written as a Predicate for List.FindAll in CountIncluded.
        /// </summary>
        private bool IsIncludedIt2(CopyNode w)
        {
            return copySetPropsDict[w.GetTarget()].Included;
        }
        #endregion



        /// <summary>
        /// Per-target entry in copySetPropsDict: RowIndex is the node's position in wrappers after
        /// the last RefreshPropsDict, and Included is its checkbox state.
        /// </summary>
        private class RowState
        {
            internal int RowIndex;
            internal bool Included;
        }
    }
}
