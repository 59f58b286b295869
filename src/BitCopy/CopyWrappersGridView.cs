/*
 * Shows copy sets, relative copy sets, groups and links as a collapsible tree in a virtual-mode
 * grid, and routes the user's grid actions to the scheduler, the main form or this class's events.
 * The items list gives the row order, and rowIndexByKey maps each node's target back to its row.
 * Cell values, tooltips and colours are computed on demand from the node in the matching position
 * of items. Reload and header-click sorting both replace items and rebuild the index. Tree
 * expansion works by hiding every row that has a collapsed ancestor, so the row count never
 * changes. SetUpGrid must run before rows are loaded, because it creates the columns and wires the
 * menu handlers that UnhookHandlers later removes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using App.Binding;
using Localization;
using Support;

namespace BitCopy {
	/// <summary>
	/// Rows carry no data of their own. Row i always shows items[i], so items and the grid's rows
	/// must have the same count and order whenever cells are painted, formatted or asked for
	/// values.
	/// </summary>
	public class CopyWrappersGridView : BetterGridView {
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ContextMenuStrip contextMenu;
		private System.Windows.Forms.ToolStripMenuItem expandAllMenuItem;
		private System.Windows.Forms.ToolStripMenuItem collapseAllMenuItem;
		private System.Windows.Forms.ToolStripMenuItem addSubsetMenuItem;
		private System.Windows.Forms.ToolStripMenuItem editMenuItem;
		private System.Windows.Forms.ToolStripMenuItem cancelCopyMenuItem;
		private System.Windows.Forms.ToolStripMenuItem openSourceMenuItem;
		private System.Windows.Forms.ToolStripMenuItem openTargetMenuItem;
		private System.Windows.Forms.ToolStripMenuItem goToCopySetMenuItem;
		private System.Windows.Forms.ToolStripMenuItem linksMenuItem;
		private System.Windows.Forms.ToolStripMenuItem trackMenuItem;
		private System.Windows.Forms.ToolStripMenuItem copyTrackMenuItem;
		private System.Windows.Forms.ToolStripMenuItem moveTrackMenuItem;
		private System.Windows.Forms.ToolStripMenuItem pasteMenuItem;
		private System.Windows.Forms.ToolStripMenuItem cancelTrackMenuItem;
		private System.Windows.Forms.Timer progressTimer;
		/// <summary>
		/// Column positions come from the Add helpers in SetUpGrid. They stay 0 until SetUpGrid
		/// runs, so every handler that compares against them assumes setup is done.
		/// </summary>
		private int expandColumn;
		private int iconColumn;
		private int pathColumn;
		private int enabledColumn;
		private int nextTimeColumn;
		private int modeColumn;
		private int progressColumn;
		private int sourceDeviceColumn;
		private int sourceColumn;
		private int targetDeviceColumn;
		private int targetColumn;
		private int watchColumn;
		private int fileCountColumn;
		private int fileSizeColumn;
		private int filterUsageColumn;
		private System.Windows.Forms.ToolStripMenuItem rescanMenuItem;
		private System.Windows.Forms.ToolStripMenuItem rescanFullMenuItem;
		private int filterColumn;
		/// <summary>
		/// UnhookHandlers sets this, and the progress timer checks it so that a late tick does not
		/// repaint a grid that is shutting down.
		/// </summary>
		private bool unhooked;
		/// <summary>
		/// This is the item last reported through ItemSelected. OnSelectionChanged compares against
		/// it so the same item is not reported twice in a row. SelectRow clears it to force a fresh
		/// report.
		/// </summary>
		private ReminderNode lastSelected;
		/// <summary>
		/// This is the column used when a selection has no preferred column: the third column added
		/// in SetUpGrid.
		/// </summary>
		private const int DefaultColumn = 2;
		/// <summary>
		/// These are the rows in display order. SortBy and Reload replace the whole list rather
		/// than editing it in place.
		/// </summary>
		private List<ReminderNode> items = new List<ReminderNode>();
		/// <summary>
		/// The key is the node's target, not the ReminderNode itself. A freshly built ReminderNode
		/// that wraps the same copy set therefore finds the same row. Each target may appear only
		/// once in items, because RebuildRowIndex uses Dictionary.Add, and Add throws on a
		/// duplicate key.
		/// </summary>
		private Dictionary<object, int> rowIndexByKey = new Dictionary<object, int>();
		/// <summary>
		/// While this flag is busy, OnCellValueChanged ignores checkbox edits.
		/// </summary>
		private BusyFlag valueChangeFlag = new BusyFlag();
		/// <summary>
		/// While this flag is busy, OnSelectionChanged raises nothing and SelectRow does not force
		/// a notification. Reload and header sorting hold it during row rebuilds, and
		/// UnhookHandlers leaves it busy for good.
		/// </summary>
		private BusyFlag selectionFlag = new BusyFlag();
		/// <summary>
		/// These flags say which optional columns the user wants. ApplyColumnFlags, RefreshLayout
		/// and UpdateProgressColumn all read them. The progress column also needs a run in progress
		/// before it shows.
		/// </summary>
		private CopyWrapperColumns columnFlags = CopyWrapperColumns.All;

		/// <summary>
		/// Raised at the end of Reload and after the Enabled checkbox of a row is flipped.
		/// </summary>
		internal event EventHandler WrapperListChanged;
		/// <summary>
		/// Raised when the current item changes. The argument carries null when there is no current
		/// row.
		/// </summary>
		internal event EventHandler<NodeEventArgs> ItemSelected;
		/// <summary>
		/// Raised by Enter on a current row, or by a double click on an idle row outside the
		/// special columns.
		/// </summary>
		internal event EventHandler<NodeEventArgs> ItemActivated;
		/// <summary>
		/// Raised by a double click on the source or target column. The argument says which
		/// directory was asked for.
		/// </summary>
		internal event EventHandler<NodeDirectoryEventArgs> DirectoryRequested;
		/// <summary>
		/// Raised by the two rescan menu entries, only for relative copy sets. The flag tells the
		/// full rescan from the plain one.
		/// </summary>
		internal event EventHandler<CopySetChangedArgs> RescanRequested;

		/// <summary>
		/// The constructor creates the menu and the timer only. Columns and menu handlers come
		/// later from SetUpGrid.
		/// </summary>
		public CopyWrappersGridView() {
			this.InitializeComponent();
			this.CellPainting += new DataGridViewCellPaintingEventHandler(this.OnGridCellPainting);
		}
		/// <summary>
		/// In the watch column, rows whose target is not a CopySet get only background, border and
		/// selection painted. Setting Handled suppresses the default paint, so no checkbox appears
		/// for those rows.
		/// </summary>
		private void OnGridCellPainting(object sender, DataGridViewCellPaintingEventArgs e) {
			if (e.RowIndex >= 0 && e.ColumnIndex == this.watchColumn && this.items != null && !(this.items[e.RowIndex].GetTarget() is CopySet) && e.ColumnIndex == this.watchColumn) {
				e.Paint(e.ClipBounds, DataGridViewPaintParts.Background | DataGridViewPaintParts.Border | DataGridViewPaintParts.SelectionBackground);
				e.Handled = true;
			}
		}
		/// <summary>
		/// Builds the context menu, with the File Server Folders entry holding four subitems, and a
		/// 1000 ms timer. A Windows Forms Timer starts disabled, and UpdateProgressColumn is what
		/// turns it on. The Click handlers are attached in SetUpGrid, not here.
		/// </summary>
		private void InitializeComponent() {
			this.components = new global::System.ComponentModel.Container();
			this.contextMenu = new global::System.Windows.Forms.ContextMenuStrip(this.components);
			this.expandAllMenuItem = new global::System.Windows.Forms.ToolStripMenuItem();
			this.collapseAllMenuItem = new global::System.Windows.Forms.ToolStripMenuItem();
			this.cancelCopyMenuItem = new global::System.Windows.Forms.ToolStripMenuItem();
			this.addSubsetMenuItem = new global::System.Windows.Forms.ToolStripMenuItem();
			this.editMenuItem = new global::System.Windows.Forms.ToolStripMenuItem();
			this.openSourceMenuItem = new global::System.Windows.Forms.ToolStripMenuItem();
			this.openTargetMenuItem = new global::System.Windows.Forms.ToolStripMenuItem();
			this.goToCopySetMenuItem = new global::System.Windows.Forms.ToolStripMenuItem();
			this.linksMenuItem = new global::System.Windows.Forms.ToolStripMenuItem();
			this.trackMenuItem = new global::System.Windows.Forms.ToolStripMenuItem();
			this.copyTrackMenuItem = new global::System.Windows.Forms.ToolStripMenuItem();
			this.moveTrackMenuItem = new global::System.Windows.Forms.ToolStripMenuItem();
			this.pasteMenuItem = new global::System.Windows.Forms.ToolStripMenuItem();
			this.cancelTrackMenuItem = new global::System.Windows.Forms.ToolStripMenuItem();
			this.rescanMenuItem = new global::System.Windows.Forms.ToolStripMenuItem();
			this.rescanFullMenuItem = new global::System.Windows.Forms.ToolStripMenuItem();
			this.progressTimer = new global::System.Windows.Forms.Timer(this.components);
			this.contextMenu.SuspendLayout();
			((global::System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			base.SuspendLayout();
			this.contextMenu.Items.AddRange(new global::System.Windows.Forms.ToolStripItem[]
			{
				this.expandAllMenuItem,
				this.collapseAllMenuItem,
				this.cancelCopyMenuItem,
				this.addSubsetMenuItem,
				this.editMenuItem,
				this.openSourceMenuItem,
				this.openTargetMenuItem,
				this.goToCopySetMenuItem,
				this.linksMenuItem,
				this.trackMenuItem,
				this.rescanMenuItem,
				this.rescanFullMenuItem
			});
			this.contextMenu.Name = "contMenuMainGrid";
			this.contextMenu.ShowImageMargin = false;
			this.contextMenu.Size = new global::System.Drawing.Size(187, 268);
			this.expandAllMenuItem.Name = "mneEnableCopySetWrapper";
			this.expandAllMenuItem.ShowShortcutKeys = false;
			this.expandAllMenuItem.Size = new global::System.Drawing.Size(186, 22);
			this.expandAllMenuItem.Text = "Enable Wrapper";
			this.expandAllMenuItem.ToolTipText = "Copying for the selected copy set will start, or the next scheduled copy time of the copy set will be reset if no copy is in progress.";
			this.collapseAllMenuItem.Name = "mneDisableCopySetWrapper";
			this.collapseAllMenuItem.ShowShortcutKeys = false;
			this.collapseAllMenuItem.Size = new global::System.Drawing.Size(186, 22);
			this.collapseAllMenuItem.Text = "Disable Wrapper";
			this.collapseAllMenuItem.ToolTipText = "Copying for the selected copy set will be immediately stopped.";
			this.cancelCopyMenuItem.Name = "mneCancelCopyCopySetWrapper";
			this.cancelCopyMenuItem.ShowShortcutKeys = false;
			this.cancelCopyMenuItem.Size = new global::System.Drawing.Size(186, 22);
			this.cancelCopyMenuItem.Text = StringTable.CancelCopyText();
			this.addSubsetMenuItem.Name = "mneResetManualCopyMode";
			this.addSubsetMenuItem.ShowShortcutKeys = false;
			this.addSubsetMenuItem.Size = new global::System.Drawing.Size(186, 22);
			this.addSubsetMenuItem.Text = "Reset &Manual Copy";
			this.addSubsetMenuItem.ToolTipText = "Manual copy mode will be reset to Stopped. If copying is in progress even after this reset, copy cancellation is in progress and the copy operation will abort as soon as possible.";
			this.editMenuItem.Name = "mneRenameCopySetWrapper";
			this.editMenuItem.ShowShortcutKeys = false;
			this.editMenuItem.Size = new global::System.Drawing.Size(186, 22);
			this.editMenuItem.Text = StringTable.RenameText();
			this.openSourceMenuItem.Name = "mneCopyNowCopySetWrapper";
			this.openSourceMenuItem.Size = new global::System.Drawing.Size(186, 22);
			this.openSourceMenuItem.Text = "Copy Directories &Now";
			this.openSourceMenuItem.ToolTipText = "Not implemented yet.";
			this.openTargetMenuItem.Name = "mneSendNowCopySetWrapper";
			this.openTargetMenuItem.Size = new global::System.Drawing.Size(186, 22);
			this.openTargetMenuItem.Text = "Send Files N&ow";
			this.openTargetMenuItem.ToolTipText = "Not implemented yet.";
			this.goToCopySetMenuItem.Name = "mneVerifyFilesCopySetWrapper";
			this.goToCopySetMenuItem.Size = new global::System.Drawing.Size(186, 22);
			this.goToCopySetMenuItem.Text = "Vali&date Files";
			this.goToCopySetMenuItem.ToolTipText = "Not implemented yet.";
			this.linksMenuItem.Name = "mneWithdrawCopySetWrapper";
			this.linksMenuItem.Size = new global::System.Drawing.Size(186, 22);
			this.linksMenuItem.Text = "Wi&thdraw Files From";
			this.trackMenuItem.DropDownItems.AddRange(new global::System.Windows.Forms.ToolStripItem[]
			{
				this.copyTrackMenuItem,
				this.moveTrackMenuItem,
				this.pasteMenuItem,
				this.cancelTrackMenuItem
			});
			this.trackMenuItem.Name = "subFileServerFoldersCopySetWrapper";
			this.trackMenuItem.Size = new global::System.Drawing.Size(186, 22);
			this.trackMenuItem.Text = "File Server &Folders";
			this.copyTrackMenuItem.Name = "mneEnableRelativeCopySetsCopySetWrapper";
			this.copyTrackMenuItem.Size = new global::System.Drawing.Size(102, 22);
			this.copyTrackMenuItem.Text = "Enable";
			this.copyTrackMenuItem.ToolTipText = "If a reference folder's settings allow, its relative copy sets' auto folder checking and copying will be enabled.";
			this.moveTrackMenuItem.Name = "mneDisableRelativeCopySetsCopySetWrapper";
			this.moveTrackMenuItem.Size = new global::System.Drawing.Size(102, 22);
			this.moveTrackMenuItem.Text = "Disable";
			this.moveTrackMenuItem.ToolTipText = "Any current operations will be allowed to finish. But new operations will not start and cannot be queued.";
			this.pasteMenuItem.Name = "mneCopyRelativeCopySetsCopySetWrapper";
			this.pasteMenuItem.Size = new global::System.Drawing.Size(102, 22);
			this.pasteMenuItem.Text = "Copy Dirs";
			this.pasteMenuItem.ToolTipText = "If a reference folder's settings allow, the record of the last copy cancellation will be ignored and copying will begin for every one of its relative copy sets.";
			this.cancelTrackMenuItem.Name = "mneSendRelativeCopySetsCopySetWrapper";
			this.cancelTrackMenuItem.Size = new global::System.Drawing.Size(102, 22);
			this.cancelTrackMenuItem.Text = "Send Files";
			this.cancelTrackMenuItem.ToolTipText = "If a reference folder's settings allow, and if the selected folder has dirty files, the dirty files will be sent. Otherwise, the sending operation for the entire site will be queued.";
			this.rescanMenuItem.Name = "mneRetryVerifyFilesFailedCopySetWrapper";
			this.rescanMenuItem.Size = new global::System.Drawing.Size(186, 22);
			this.rescanMenuItem.Text = "Retry Relative Validation of All Relative Sets";
			this.rescanMenuItem.ToolTipText = "If a copy set's settings allow, only the relative sets with files whose latest validation failed will be validated again.";
			this.rescanFullMenuItem.Name = "mneRetryVerifyFilesAllCopySetWrapper";
			this.rescanFullMenuItem.Size = new global::System.Drawing.Size(186, 22);
			this.rescanFullMenuItem.Text = "Retry Relative Validation of Unsuccessful Relative Sets";
			this.rescanFullMenuItem.ToolTipText = "If a copy set's settings allow, only the relative sets with files whose latest validation failed will be validated again.";
			this.progressTimer.Interval = 1000;
			this.progressTimer.Tick += new EventHandler(this.OnProgressTimerTick);
			base.RowTemplate.Height = 20;
			this.contextMenu.ResumeLayout(false);
			((global::System.ComponentModel.ISupportInitialize)(this)).EndInit();
			base.ResumeLayout(false);
		}
		/// <summary>
		/// Switches the grid to virtual mode so values come from OnCellValueNeeded, subscribes the
		/// menu handlers and builds the columns in a fixed order. Each call adds another set of
		/// event subscriptions, so it is meant to run once, with UnhookHandlers as its counterpart.
		/// </summary>
		internal void SetUpGrid() {
			base.VirtualMode = true;
			base.SuspendDrawing();
			this.expandAllMenuItem.Click += new EventHandler(this.OnExpandAllClick);
			this.collapseAllMenuItem.Click += new EventHandler(this.OnCollapseAllClick);
			this.cancelCopyMenuItem.Click += new EventHandler(this.OnCancelCopyClick);
			this.addSubsetMenuItem.Click += new EventHandler(this.OnAddSubsetClick);
			this.editMenuItem.Click += new EventHandler(this.OnEditClick);
			this.openSourceMenuItem.Click += new EventHandler(this.OnOpenSourceClick);
			this.openTargetMenuItem.Click += new EventHandler(this.OnOpenTargetClick);
			this.goToCopySetMenuItem.Click += new EventHandler(this.OnGoToCopySetClick);
			this.copyTrackMenuItem.Click += new EventHandler(this.OnCopyTrackClick);
			this.moveTrackMenuItem.Click += new EventHandler(this.OnMoveTrackClick);
			this.pasteMenuItem.Click += new EventHandler(this.OnPasteClick);
			this.cancelTrackMenuItem.Click += new EventHandler(this.OnCancelTrackClick);
			this.rescanMenuItem.Click += new EventHandler(this.OnRescanClick);
			this.rescanFullMenuItem.Click += new EventHandler(this.OnRescanFullClick);
			// Clearing rows and columns first makes the stored column positions start from an
			// empty grid.
			base.Rows.Clear();
			base.Columns.Clear();
			// Every stored position is the return value of an Add call. Reordering these calls
			// changes which column DefaultColumn refers to.
			this.expandColumn = this.AddHeaderColumn(StringTable.GetString10());
			base.Columns[this.expandColumn].Width = 20;
			this.SetColumnToolTip(this.expandColumn, "Wrapper expansion" + Environment.NewLine + "Click the \"+\" to expand a wrapper." + Environment.NewLine + "Click the \"-\" to collapse a wrapper.");
			this.SetColumnAutoSizeFlag(this.expandColumn, false);
			this.iconColumn = this.AddImageColumn(string.Empty, 24, DataGridViewImageCellLayout.Normal);
			this.SetColumnAutoSizeFlag(this.iconColumn, false);
			this.SetColumnToolTip(this.iconColumn, StringTable.IconColumnTooltip());
			this.pathColumn = this.AddSizedTextColumnWithMinWidth("Copy Set Directory Paths", 200, 20);
			this.SetColumnToolTip(this.pathColumn, "Copy set reference (source) and target directory paths and relative path (like \"Self | Wrappees | Set 1\")" + Environment.NewLine + "The absolute source and target directory paths are shown when the mouse pointer hovers over the normal text." + this.Caption());
			this.AddFilterColumn(this.pathColumn);
			this.enabledColumn = this.AddCheckBoxColumnFixed("Enabled", 60, true);
			this.SetColumnToolTip(this.enabledColumn, "Wrapper copy enable state" + Environment.NewLine + "Copying is permitted if a check is present" + Environment.NewLine + "Copying is stopped if a check is absent");
			this.nextTimeColumn = this.AddSizedTextColumnWithMinWidth("Next Copy Time", 100, 20);
			this.SetColumnToolTip(this.nextTimeColumn, "Next scheduled copy time in the current time zone");
			this.modeColumn = this.AddSizedTextColumn(string.Format("Manual \u00a0Copy \u00a0Mode", '\u00a0'), 70);
			this.SetColumnToolTip(this.modeColumn, "Manual copy mode state" + Environment.NewLine + "This column shows whether a manual copy operation is in progress or has been requested to cancel." + Environment.NewLine + "Check the \"Enabled\" check box to assert the user's intentions.");
			// The progress column is built by hand because it needs PercentGridColumn. It starts
			// hidden, and UpdateProgressColumn decides later whether to show it.
			PercentGridColumn progressGridColumn = new PercentGridColumn();
			progressGridColumn.Width = 100;
			progressGridColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
			progressGridColumn.MinimumWidth = 60;
			progressGridColumn.HeaderText = StringTable.GetString347();
			progressGridColumn.ToolTipText = StringTable.GetString348();
			progressGridColumn.Visible = false;
			this.progressColumn = base.Columns.Add(progressGridColumn);
			// The bar background uses the same per-row colour as the other cells, through
			// GetRowBackColor.
			progressGridColumn.ColorSource = new PercentGridColumn.ColorFunc(this.GetRowBackColor);
			this.sourceDeviceColumn = this.AddImageColumn(string.Empty, 20, DataGridViewImageCellLayout.Normal);
			this.SetColumnAutoSizeFlag(this.sourceDeviceColumn, false);
			this.SetColumnToolTip(this.sourceDeviceColumn, "File storage icon" + Environment.NewLine + StringTable.StorageIconLegend());
			this.sourceColumn = this.AddSizedTextColumnWithMinWidth("Source Set", 200, 20);
			this.SetColumnToolTip(this.sourceColumn, "Drive or logical file storage unit that contains the source directory" + this.Caption() + Environment.NewLine + StringTable.HoverPathHint());
			this.SetColumnAutoSizeFlag(this.sourceColumn, false);
			this.AddFilterColumn(this.sourceColumn);
			this.watchColumn = this.AddCheckBoxColumnFixed("Watch Source", 50, true);
			base.Columns[this.watchColumn].MinimumWidth = 50;
			this.SetColumnToolTip(this.watchColumn, "Source directory active watch");
			this.targetDeviceColumn = this.AddImageColumn(string.Empty, 20, DataGridViewImageCellLayout.Normal);
			this.SetColumnAutoSizeFlag(this.targetDeviceColumn, false);
			this.SetColumnToolTip(this.targetDeviceColumn, "File storage icon" + Environment.NewLine + StringTable.StorageIconLegend());
			this.targetColumn = this.AddSizedTextColumnWithMinWidth("Target Set", 200, 50);
			this.SetColumnToolTip(this.targetColumn, "Drive or logical file storage unit that contains the target directory" + this.Caption() + Environment.NewLine + StringTable.HoverPathHint());
			this.SetColumnAutoSizeFlag(this.targetColumn, false);
			this.AddFilterColumn(this.targetColumn);
			// No-break spaces keep the header text together.
			this.fileCountColumn = this.AddAlignedTextColumn(string.Format("#{0}Files", '\u00a0', '\u00a0'), 100, DataGridViewContentAlignment.MiddleCenter);
			base.Columns[this.fileCountColumn].MinimumWidth = 100;
			this.SetColumnToolTip(this.fileCountColumn, "Source file count");
			this.fileSizeColumn = this.AddAlignedTextColumn(string.Format("Size{0}(", '\u00a0', '\u00a0'), 100, DataGridViewContentAlignment.MiddleCenter);
			base.Columns[this.fileSizeColumn].MinimumWidth = 100;
			this.SetColumnToolTip(this.fileSizeColumn, "Total size of all source files");
			this.filterUsageColumn = this.AddSizedTextColumnWithMinWidth("Filter Usage", 100, 20);
			this.SetColumnToolTip(this.filterUsageColumn, "Filtering guide behavior" + Environment.NewLine + "UP (least restrictive): Copy all source files in all subdirectories of the source directory" + Environment.NewLine + "DOWN: Same as UP, but ignore any filter and do not copy the files the filter selects" + Environment.NewLine + "INCLUDE: Copy only the source files the filter selects without scanning any subdirectories" + Environment.NewLine + "EXCLUDE (most restrictive): Exclude all source files and subdirectories the filter is the most restrictive allows");
			this.filterColumn = this.AddSizedTextColumnWithMinWidth("Filter", 200, 20);
			this.SetColumnToolTip(this.filterColumn, "Filters are the comma-separated file selection strings that determine the source files" + Environment.NewLine + "This text box is editable even while copying is in progress, and the new string will be applied without cancellation of any current copying operation, so caution is warranted." + this.Caption());
			this.AddFilterColumn(this.filterColumn);
			this.SetSearchEnabled(true);
			// UserSettings.StateChanged is static, so this subscription keeps the grid referenced
			// until UnhookHandlers removes it.
			UserSettings.StateChanged += new EventHandler<EventArgs>(this.OnSettingsChanged);
			this.RefreshLayout();
		}
		/// <summary>
		/// Colour priority is as follows. A row with a job that is not a relative copy set gets the
		/// running or queued colour. Otherwise a copyable row gets SystemColors.Control, and a row
		/// that is not copyable gets the drive-unavailable colour. Rows outside the valid range get
		/// the grid background. For example, a relative set that has a job and is copyable gets
		/// Control, not the running colour.
		/// </summary>
		private Color GetRowBackColor(int row) {
			Color result = base.BackgroundColor;
			if (this.IsValidRow(row)) {
				UserSettings settings = CopyScheduler.Config;
				ReminderNode item = this.items[row];
				bool copyable = item.IsCopyable();
				result = (item.HasJob() && !item.IsRelativeCopySet()) ? (item.IsRunning() ? settings.RunningColor.Value : settings.QueuedColor.Value) : (copyable ? SystemColors.Control : settings.DriveUnavailableColor.Value);
			}
			return result;
		}
		/// <summary>
		/// Repainting picks up any colours changed in CopyScheduler.Config.
		/// </summary>
		private void OnSettingsChanged(object sender, EventArgs e) {
			this.Invalidate();
		}
		/// <summary>
		/// One setting drives both the cell tooltips and the context-menu tooltips.
		/// </summary>
		internal void ApplyTooltipSettings() {
			this.ShowCellToolTips = (this.contextMenu.ShowItemToolTips = CopyScheduler.Config.ShowTrayNotifications);
		}
		/// <summary>
		/// Works only on items with children. It expands the item itself and then its subtree, and
		/// recomputes which rows are shown.
		/// </summary>
		private void OnExpandAllClick(object sender, EventArgs e) {
			ReminderNode item = this.GetCurrentItem();
			if (item != null && item.GetChildCount() > 0) {
				item.SetExpanded(true);
				item.SetExpandedRecursive(true, false);
				this.UpdateRowVisibility(true);
			}
		}
		/// <summary>
		/// This mirrors the expand-all handler. Collapsing hides every descendant row, and if the
		/// current row is among them, UpdateRowVisibility moves the selection up to a visible
		/// ancestor.
		/// </summary>
		private void OnCollapseAllClick(object sender, EventArgs e) {
			ReminderNode item = this.GetCurrentItem();
			if (item != null && item.GetChildCount() > 0) {
				item.SetExpanded(false);
				item.SetExpandedRecursive(false, false);
				this.UpdateRowVisibility(true);
			}
		}
		/// <summary>
		/// Passes the current item straight to the main form, which may receive null if there is no
		/// current row.
		/// </summary>
		private void OnCancelCopyClick(object sender, EventArgs e) {
			MainForm.Instance.CopySetCancelCopy(this.GetCurrentItem());
		}
		/// <summary>
		/// This menu entry creates a new relative child under the current copy set through
		/// EditCopySet.
		/// </summary>
		private void OnAddSubsetClick(object sender, EventArgs e) {
			this.EditCopySet();
		}
		private void OnEditClick(object sender, EventArgs e) {
			MainForm.Instance.EditNodeFromGrid(this.GetCurrentItem());
		}
		private void OnOpenSourceClick(object sender, EventArgs e) {
			this.OpenSourceFolder();
		}
		private void OnOpenTargetClick(object sender, EventArgs e) {
			this.OpenTargetFolder();
		}
		/// <summary>
		/// Only link rows can jump to their copy set. Any other row, or no row, gives a beep.
		/// </summary>
		private void OnGoToCopySetClick(object sender, EventArgs e) {
			ReminderNode item = this.GetCurrentItem();
			if (item != null) {
				CopySetLink link = item.GetTarget() as CopySetLink;
				if (link != null) {
					this.SelectCopySet(link.CopySet);
					return;
				}
			}
			DialogHelper.Beep(this);
		}
		private void OnRescanClick(object sender, EventArgs e) {
			this.RequestRescan(false);
		}
		private void OnRescanFullClick(object sender, EventArgs e) {
			this.RequestRescan(true);
		}
		/// <summary>
		/// Acts only when the current target is a RelativeCopySet. Other rows are silently ignored,
		/// with no beep.
		/// </summary>
		private void RequestRescan(bool full) {
			ReminderNode item = this.GetCurrentItem();
			if (item != null) {
				RelativeCopySet relativeCopySet = item.GetTarget() as RelativeCopySet;
				if (relativeCopySet != null) {
					this.RaiseRescanRequested(relativeCopySet, full);
				}
			}
		}
		/// <summary>
		/// Creates the child set with AddChild(false) before the dialog opens and adds it to
		/// Children only after OK. While the dialog is open, the root's lock is held busy. Returns
		/// true only on OK. It beeps when there is no row, the target is not a CopySet, or a job is
		/// running. A cancelled dialog returns false without a beep.
		/// </summary>
		internal bool EditCopySet() {
			bool result = false;
			ReminderNode item = this.GetCurrentItem();
			if (item != null) {
				CopySet copySet = item.GetTarget() as CopySet;
				if (copySet != null && !item.HasJob()) {
					RelativeCopySet relativeCopySet = copySet.AddChild(false);
					copySet.Root.Lock.SetBusy(true);
					EditCopySetDialog dialog = new EditCopySetDialog();
					dialog.IsFromParent = true;
					dialog.EditedCopySet = relativeCopySet;
					if (dialog.ShowDialog(this.FindForm()) == DialogResult.OK) {
						copySet.Children.Add(relativeCopySet);
						copySet.Expanded = true;
						CopyScheduler.PublishStatus();
						// Credentials stay connected. The first row is selected, and then
						// SelectCopySet moves the selection to the parent that received the child.
						this.Reload(false, true);
						this.SelectCopySet(copySet);
						this.CenterCurrentRow();
						CopyScheduler.LogAndNotify("A new relative copy set \"" + relativeCopySet.DisplayPath + StringTable.GetString158());
						result = true;
					}
					copySet.Root.Lock.SetBusy(false);
					return result;
				}
			}
			DialogHelper.Beep(this);
			return result;
		}
		/// <summary>
		/// A right click first makes the clicked row current, because every menu handler works on
		/// GetCurrentItem. Then the menu is fitted to that row and shown at the cursor.
		/// </summary>
		protected override void OnCellMouseClick(DataGridViewCellMouseEventArgs e) {
			base.OnCellMouseClick(e);
			if (e.Button == MouseButtons.Right && e.RowIndex >= 0) {
				this.SearchText = string.Empty;
				this.SelectRow(e.RowIndex, e.ColumnIndex);
				ReminderNode item = this.items[e.RowIndex];
				this.PrepareContextMenu(item);
				this.contextMenu.Show(Cursor.Position.X, Cursor.Position.Y);
			}
		}
		/// <summary>
		/// Recomputes each entry's visibility and enabled state every time the menu opens, from the
		/// state of the item right then. Expand-all shows only while some part of the subtree is
		/// collapsed and CountDescendants is above 1. Collapse-all shows only for an expanded item
		/// with children. Editing, the subset entry and rescans are blocked while a job runs, and
		/// cancel is enabled only while one runs.
		/// </summary>
		private void PrepareContextMenu(ReminderNode item) {
			this.expandAllMenuItem.Visible = (!item.AllExpanded() && item.CountDescendants() > 1);
			this.collapseAllMenuItem.Visible = (item.GetChildCount() > 0 && item.IsExpanded());
			this.addSubsetMenuItem.Visible = item.IsCopySet();
			this.addSubsetMenuItem.Enabled = item.IsIdleCopySet();
			this.editMenuItem.ToolTipText = "The copy set name, \"" + item.GetKindLabel() + StringTable.GetString158();
			this.editMenuItem.Enabled = !item.HasJob();
			this.cancelCopyMenuItem.ToolTipText = StringTable.CancelCopyTooltip() + item.GetKindLabel() + StringTable.GetString158();
			this.cancelCopyMenuItem.Enabled = item.HasJob();
			// Chained assignment: the two open-folder entries are shown together, and only for
			// rows that are not groups.
			this.openSourceMenuItem.Visible = (this.openTargetMenuItem.Visible = !item.IsGroup());
			if (!item.IsGroup()) {
				string text = "Send or validate operations will not start for copy sets whose state is currently " + Environment.NewLine;
				this.openSourceMenuItem.ToolTipText = text + item.GetFullSourcePath();
				this.openTargetMenuItem.ToolTipText = text + item.GetFullTargetPath();
			}
			this.PrepareLinksMenu(item);
			this.PrepareTrackMenu(item);
			RelativeCopySet relativeCopySet = item.GetTarget() as RelativeCopySet;
			// The rescan entries show only for relative copy sets, and are enabled only when no
			// job is running.
			this.rescanMenuItem.Visible = (this.rescanFullMenuItem.Visible = (relativeCopySet != null));
			this.rescanFullMenuItem.Enabled = (this.rescanMenuItem.Enabled = (relativeCopySet != null && !item.HasJob()));
		}
		/// <summary>
		/// Rebuilds the links submenu with one entry per link pointing at the absolute copy set's
		/// Id, with the link stored in Tag. Old entries are unsubscribed before Clear so that
		/// discarded items do not keep the handler. The submenu is shown only when at least one
		/// link exists.
		/// </summary>
		private void PrepareLinksMenu(ReminderNode item) {
			this.goToCopySetMenuItem.Visible = item.IsLink();
			foreach (object obj in this.linksMenuItem.DropDownItems) {
				((ToolStripMenuItem)obj).Click -= this.OnLinkItemClick;
			}
			this.linksMenuItem.DropDownItems.Clear();
			bool visible = false;
			AbsoluteCopySet absoluteCopySet = item.GetTarget() as AbsoluteCopySet;
			if (absoluteCopySet != null) {
				List<CopySetLink> list = CopyScheduler.CopyRegistry.FindLinksToCopySet(absoluteCopySet.Id);
				foreach (CopySetLink link in list) {
					ToolStripMenuItem toolStripMenuItem = new ToolStripMenuItem();
					toolStripMenuItem.Name = link.DisplayName() + "mneUndoCopySetRevertTreeActions";
					toolStripMenuItem.Size = new System.Drawing.Size(159, 22);
					toolStripMenuItem.Text = link.DisplayName();
					toolStripMenuItem.Tag = link;
					toolStripMenuItem.Click += this.OnLinkItemClick;
					this.linksMenuItem.DropDownItems.Add(toolStripMenuItem);
				}
				if (list.Count > 0) {
					visible = true;
				}
			}
			this.linksMenuItem.Visible = visible;
		}
		/// <summary>
		/// Selects the row of the group that holds the clicked link. Entries without a CopySetLink
		/// in Tag do nothing.
		/// </summary>
		private void OnLinkItemClick(object sender, EventArgs e) {
			ToolStripMenuItem toolStripMenuItem = sender as ToolStripMenuItem;
			if (toolStripMenuItem != null) {
				CopySetLink link = toolStripMenuItem.Tag as CopySetLink;
				if (link != null) {
					this.SelectEntry(link.Group);
				}
			}
		}
		/// <summary>
		/// The track submenu is for copy sets only. Copy and Move can start tracking only from a
		/// relative set. Paste needs a tracked set and an idle target. Cancel needs a tracked set.
		/// </summary>
		private void PrepareTrackMenu(ReminderNode item) {
			bool visible;
			this.trackMenuItem.Visible = visible = item.IsCopySet();
			if (visible) {
				this.copyTrackMenuItem.Enabled = this.moveTrackMenuItem.Enabled = item.IsRelativeCopySet();
				this.cancelTrackMenuItem.Enabled = CopyScheduler.CopyRegistry.Tracker.TrackedSet != null;
				this.pasteMenuItem.Enabled = CopyScheduler.CopyRegistry.Tracker.TrackedSet != null && !item.HasJob();
			}
		}
		/// <summary>
		/// The registry's tracker remembers the set in Copy mode until Paste or cancel ends
		/// tracking.
		/// </summary>
		private void OnCopyTrackClick(object sender, EventArgs e) {
			ReminderNode item = this.GetCurrentItem();
			if (item != null) {
				RelativeCopySet relativeCopySet = item.GetTarget() as RelativeCopySet;
				if (relativeCopySet != null) {
					CopyScheduler.CopyRegistry.Tracker.StartTracking(relativeCopySet, RelativeTracker.TrackMode.Copy);
				}
			}
		}
		/// <summary>
		/// Same as the copy handler, but in Move mode, so a later Paste removes the original.
		/// </summary>
		private void OnMoveTrackClick(object sender, EventArgs e) {
			ReminderNode item = this.GetCurrentItem();
			if (item != null) {
				RelativeCopySet relativeCopySet = item.GetTarget() as RelativeCopySet;
				if (relativeCopySet != null) {
					CopyScheduler.CopyRegistry.Tracker.StartTracking(relativeCopySet, RelativeTracker.TrackMode.Move);
				}
			}
		}
		/// <summary>
		/// Paste runs a chain of refusals, and each one shows a message and leaves tracking on. The
		/// target may not be the tracked set itself. It may not have a child whose source matches
		/// the tracked source. HasSelfOrAncestor(tracked) must be false. Neither root may be
		/// deleted. Move asks for confirmation, and Copy does not. A new set is then built from the
		/// tracked configuration and attached, and for Move the original is removed afterwards.
		/// </summary>
		private void OnPasteClick(object sender, EventArgs e) {
			RelativeTracker tracker = CopyScheduler.CopyRegistry.Tracker;
			RelativeCopySet tracked = tracker.TrackedSet;
			RelativeTracker.TrackMode mode = tracker.State;
			ReminderNode item = this.GetCurrentItem();
			// This reads item.HasJob before item is null-checked, so there must be a
			// current row when Paste is chosen.
			if (tracked != null && !item.HasJob()) {
				if (item != null) {
					CopySet target = item.GetTarget() as CopySet;
					if (target != null) {
						string text = "Copying not allowed! The copy set \"" + target.DisplayPath + "\" must remain idle during the copy operation";
						if (target == tracked) {
							DialogHelper.ShowMessage(this, text + ".", null, StringTable.GetString10(), false);
							return;
						}
						if (target.MatchesChildSource(tracked.SourcePath)) {
							DialogHelper.ShowMessage(this, text + " because it contains the source directory \"" + tracked.SourcePath + "\".", null, StringTable.GetString10(), false);
							return;
						}
						if (target.HasSelfOrAncestor(tracked)) {
							DialogHelper.ShowMessage(this, text + " because it contains the copy set \"" + tracked.DisplayPath + "\".", null, StringTable.GetString10(), false);
							return;
						}
						if (target.Root.IsDeleted()) {
							DialogHelper.ShowMessage(this, text + StringTable.RootDeletedSuffix(), null, StringTable.GetString10(), false);
							return;
						}
						if (tracked.Root.IsDeleted()) {
							DialogHelper.ShowMessage(this, StringTable.RelativeSetPrefix() + tracked.Root.DisplayPath + StringTable.RelativeSetDeletedSuffix(), null, StringTable.GetString10(), false);
							return;
						}
						if (mode != RelativeTracker.TrackMode.Move || DialogHelper.Confirm(this, StringTable.MoveConfirmPrefix() + tracked.DisplayPath + StringTable.MoveConfirmMiddle() + target.DisplayPath + StringTable.MoveConfirmSuffix())) {
							// Building from ToConfigString gives a separate object with the same
							// settings. Its statistics are reset, so it does not inherit the
							// original's counts.
							RelativeCopySet relativeCopySet = new RelativeCopySet(tracked.ToConfigString());
							relativeCopySet.Parent = target;
							target.Children.Add(relativeCopySet);
							relativeCopySet.ResetStatistics();
							if (mode == RelativeTracker.TrackMode.Move) {
								// The original is removed only after the copy is attached, so the
								// configuration always stays somewhere in the tree.
								tracked.Parent.Children.Remove(tracked);
							}
							string text2 = string.Empty;
							if (mode == RelativeTracker.TrackMode.Copy) {
								text2 = " to be sent in the same copy set";
							} else if (mode == RelativeTracker.TrackMode.Move) {
								text2 = StringTable.MovedSuffix();
							}
							CopyScheduler.LogAndNotify(StringTable.RelativeSetPrefix() + tracked.DisplayPath + " to be queued" + text2 + " in \"" + target.DisplayPath + "\".");
							tracker.StopTracking(false);
							// The reload keeps credentials and skips the first-row selection, so
							// the selection lands directly on the new set.
							this.Reload(false, false);
							this.SelectCopySet(relativeCopySet);
							return;
						}
					}
				}
			} else {
				DialogHelper.Beep(this);
			}
		}
		private void OnCancelTrackClick(object sender, EventArgs e) {
			CopyScheduler.CopyRegistry.Tracker.StopTracking(true);
			CopyScheduler.WriteLog("Re-sending the files of all transfer-enabled copy sets whose latest validation failed has begun.");
		}
		/// <summary>
		/// A click in the expand column toggles only rows that have children. The visibility pass
		/// runs regardless.
		/// </summary>
		protected override void OnCellContentClick(DataGridViewCellEventArgs e) {
			base.OnCellContentClick(e);
			if (e.ColumnIndex == this.expandColumn && e.RowIndex >= 0) {
				int rowIndex = e.RowIndex;
				ReminderNode item = this.items[rowIndex];
				if (item.GetChildCount() > 0) {
					item.SetExpanded(!item.IsExpanded());
				}
				this.UpdateRowVisibility(true);
			}
		}
		/// <summary>
		/// The Apps key opens the menu at the centre of the current cell. For example, a cell
		/// spanning Left 100 to Right 300 and Top 40 to Bottom 60 gives (200, 50). Enter raises
		/// ItemActivated. In the expand column, Space toggles the whole subtree, while Left and
		/// Right expand or collapse one level only while NumLock is on.
		/// </summary>
		protected override void OnKeyDown(KeyEventArgs e) {
			if (e.KeyCode == Keys.Apps) {
				this.SearchText = string.Empty;
				if (base.CurrentCell != null) {
					Rectangle cellDisplayRectangle = this.GetCellDisplayRectangle(base.CurrentCell.ColumnIndex, base.CurrentCell.RowIndex, false);
					ReminderNode item = this.GetCurrentItem();
					this.PrepareContextMenu(item);
					int x = (cellDisplayRectangle.Left + cellDisplayRectangle.Right) / 2;
					int y = (cellDisplayRectangle.Top + cellDisplayRectangle.Bottom) / 2;
					this.contextMenu.Show(this, x, y);
				}
			} else {
				if (e.KeyData == Keys.Return) {
					ReminderNode item = this.GetCurrentItem();
					if (item != null) {
						this.OnItemActivated(item);
					}
					// Returning here skips the base handler, so the grid's default Enter action,
					// moving to the next row, does not happen.
					return;
				}
				if (base.CurrentCell != null && base.CurrentCell.ColumnIndex == this.expandColumn && this.IsValidCell(base.CurrentCell.RowIndex, base.CurrentCell.ColumnIndex)) {
					ReminderNode item = this.GetCurrentItem();
					if (item != null && item.GetChildCount() > 0) {
						if (e.KeyCode == Keys.Space) {
							item.SetExpandedWithSubtree(!item.IsExpanded());
							this.UpdateRowVisibility(true);
							return;
						}
						// With NumLock off, the arrow keys fall through to the base class and move
						// the current cell as usual.
						if (Utilities.IsNumLockOn()) {
							if (e.KeyCode == Keys.Right && !item.IsExpanded()) {
								item.SetExpanded(true);
								this.UpdateRowVisibility(true);
								return;
							}
							if (e.KeyCode == Keys.Left && item.IsExpanded()) {
								item.SetExpanded(false);
								this.UpdateRowVisibility(true);
								return;
							}
						}
					}
				}
			}
			// Keys not consumed above keep the standard grid behaviour.
			base.OnKeyDown(e);
		}
		/// <summary>
		/// Applies the state to every item and its subtree. When expanding, the current row is
		/// scrolled to the top of the view.
		/// </summary>
		internal void SetAllExpanded(bool expanded) {
			foreach (ReminderNode item in this.items) {
				item.SetExpanded(expanded);
				item.SetExpandedRecursive(expanded, true);
			}
			this.UpdateRowVisibility(true);
			if (expanded && base.CurrentRow != null) {
				base.FirstDisplayedScrollingRowIndex = base.CurrentRow.Index;
			}
		}
		/// <summary>
		/// A row is shown only if every ancestor is expanded. For example, a grandchild under an
		/// expanded parent but a collapsed grandparent is hidden. If the current row ends up
		/// hidden, the selection climbs parents to the first visible row and keeps the same column.
		/// </summary>
		private void UpdateRowVisibility(bool ensureVisible = true) {
			int row = (base.CurrentCell != null) ? base.CurrentCell.RowIndex : -1;
			int column = (base.CurrentCell != null) ? base.CurrentCell.ColumnIndex : -1;
			foreach (DataGridViewRow dataGridViewRow in base.Rows) {
				ReminderNode item = this.items[dataGridViewRow.Index];
				bool visible = true;
				for (ReminderNode parent = item.GetParent(); parent != null; parent = parent.GetParent()) {
					if (!parent.IsExpanded()) {
						visible = false;
						break;
					}
				}
				dataGridViewRow.Visible = visible;
			}
			// The current row and column were captured before rows changed visibility, so this
			// compares against the old position.
			if (row > -1 && !base.Rows[row].Visible) {
				ReminderNode item = this.items[row];
				int index = -1;
				while (true) {
					index = this.GetRowIndex(item);
					if (base.Rows[index].Visible) {
						break;
					}
					item = item.GetParent();
				}
				if (index > -1 && index != row) {
					this.SelectRow(index, column);
				}
			}
			if (ensureVisible) {
				this.EnsureCurrentRowVisible(true);
			}
		}
		/// <summary>
		/// Tooltips are built per column from the row's node. Columns with nothing to say leave
		/// ToolTipText untouched.
		/// </summary>
		protected override void OnCellToolTipTextNeeded(DataGridViewCellToolTipTextNeededEventArgs e) {
			if (!this.IsValidCell(e.RowIndex, e.ColumnIndex)) {
				return;
			}
			ReminderNode item = this.items[e.RowIndex];
			DataGridViewCell dataGridViewCell = base.Rows[e.RowIndex].Cells[e.ColumnIndex];
			if (e.ColumnIndex == this.expandColumn) {
				// Tooltip counts use CountDescendants minus 1. A result of 4 is shown as 3 sets or
				// 3 directories. A value of 1 or less clears the tooltip.
				int count = item.CountDescendants();
				if (count > 1) {
					if (item.IsCopySet()) {
						e.ToolTipText = string.Concat("Collapse the tree expanded from this wrapper to show the ", TextHelper.FormatCount(StringTable.CopySetWord(), count - 1), StringTable.GetString158());
						return;
					}
					if (item.IsGroup()) {
						e.ToolTipText = string.Concat("Collapse the tree expanded from this wrapper to show the ", TextHelper.FormatCount(StringTable.DirectoryWord(), count - 1), StringTable.GetString158());
						return;
					}
				} else {
					e.ToolTipText = string.Empty;
					return;
				}
			} else {
				if (e.ColumnIndex == this.iconColumn) {
					e.ToolTipText = item.GetKindLabel();
					return;
				}
				if (e.ColumnIndex == this.pathColumn) {
					if (item.GetTarget() is CopySetLink) {
						e.ToolTipText = "Source and Target Set";
					}
					if (CopyScheduler.IsTracing) {
						e.ToolTipText = TextHelper.AppendNonEmptyString(e.ToolTipText, string.Format("ID: {0}", item.IsLocked()));
					}
					// The job is looked up through the root copy node, so a child row reports its
					// root's current job.
					if (item.HasJob()) {
						CopyItem2 job = item.GetRootCopyNode().GetCurrentJob();
						if (job != null) {
							string waiting = job.IsQueued ? "Copying is waiting in queue. " : string.Empty;
							e.ToolTipText = TextHelper.AppendNonEmptyString(e.ToolTipText, string.Concat(CopyModeExtensions.GetCopyModeLabel(job.Mode), waiting, "Refer to this label on the first wrapper in the copying directories to determine when this operation will run."));
							return;
						}
					}
				} else {
					if (e.ColumnIndex == this.modeColumn) {
						e.ToolTipText = CopyModeExtensions.GetCopyModeLabel(item.GetCopyMode());
						return;
					}
					if (e.ColumnIndex == this.sourceDeviceColumn) {
						CopyItem device = item.GetSourceItem();
						if (device != null) {
							e.ToolTipText = string.Concat(StringTable.StorageLabel(), device.DisplayName(), ": ", device.DisplayPath());
							return;
						}
					} else if (e.ColumnIndex == this.nextTimeColumn) {
						// The cell's displayed text is parsed back to a DateTime and shown again
						// in the full date-time format. Blank text gives no tooltip.
						string text = dataGridViewCell.Value as string;
						if (!TextHelper.IsNullOrWhiteSpace(text)) {
							DateTime dateTime = TimeFormatter.ParseLocal(text);
							e.ToolTipText = dateTime.ToString(StringTable.FullDateTimeFormat());
							return;
						}
					} else if (e.ColumnIndex == this.progressColumn) {
						// The progress tooltip appears only while the elapsed time is above zero.
						TimeSpan elapsed = item.GetElapsed();
						if (elapsed > TimeSpan.Zero) {
							e.ToolTipText = string.Concat("Time left before the copy operation in progress may be forcibly canceled is ", TimeFormatter.FormatDuration(elapsed, true));
							return;
						}
					} else {
						// For a link, a note is added when its source path no longer matches the
						// copy set's source directory. Running rows then get a start time, but
						// only when StartedAt is later than DateTime.MinValue. Rows that are not
						// copyable get a hint instead.
						if (e.ColumnIndex == this.sourceColumn) {
							CopySetLink link = item.GetTarget() as CopySetLink;
							if (link != null && link.GetSourcePath() != link.CopySet.GetSourceDirectory()) {
								e.ToolTipText = string.Concat(new string[]
								{
									"The original source directory changed after the last successful load or save of the copy set tree",
									Environment.NewLine,
									StringTable.OriginalSourceLabel(),
									link.CopySet.GetSourceRoot(),
									StringTable.GetString158()
								});
							}
							string text = string.Empty;
							if (item.IsRunning()) {
								CopyItem2 job = item.GetCurrentJob();
								// The start time is formatted with the invariant culture, so it
								// reads the same whatever the user's regional settings are.
								string started = (job != null && job.StartedAt > DateTime.MinValue) ? string.Concat(StringTable.StartedAtText(), job.StartedAt.ToString(StringTable.TimeFormat(), CultureInfo.InvariantCulture)) : string.Empty;
								text = string.Concat(StringTable.CopyRunningText(), started, StringTable.GetString158());
							} else if (!item.IsCopyable()) {
								text = StringTable.NotCopyableHint();
							}
							e.ToolTipText = TextHelper.AppendNonEmptyString(e.ToolTipText, text);
							return;
						}
						if (e.ColumnIndex == this.targetDeviceColumn) {
							CopyItem device = item.GetTargetItem();
							if (device != null) {
								e.ToolTipText = string.Concat(StringTable.StorageLabel(), device.DisplayName(), ": ", device.DisplayPath());
								return;
							}
						} else if (e.ColumnIndex == this.targetColumn) {
							CopySetLink link = item.GetTarget() as CopySetLink;
							if (link != null && link.GetTargetPath() != link.CopySet.GetTargetDirectory()) {
								e.ToolTipText = string.Concat(new string[]
								{
									"The original target directory changed after the last successful load or save of the copy set tree.",
									Environment.NewLine,
									StringTable.OriginalTargetLabel(),
									link.CopySet.GetTargetRoot(),
									StringTable.GetString158()
								});
								return;
							}
						} else if (e.ColumnIndex == this.fileCountColumn || e.ColumnIndex == this.fileSizeColumn) {
							// Statistics tooltips need a last-copy timestamp. A totals part is
							// added only for rows with children: the count total in the count
							// column, and the formatted byte total in the size column.
							if (item.GetStatistics() != null) {
								CopyStatistics statistics = item.GetStatistics();
								if (!TextHelper.IsNullOrWhiteSpace(statistics.LastCopyTimestamp)) {
									string totals = string.Empty;
									if (item.GetChildCount() > 0) {
										totals = StringTable.TotalsPrefix();
										if (e.ColumnIndex == this.fileCountColumn) {
											totals = string.Concat(totals, StringTable.TotalCountLabel(), statistics.TotalCount);
										} else {
											totals = string.Concat(totals, StringTable.TotalSizeLabel(), Utilities.FormatByteSize(statistics.TotalSize, 1));
										}
									}
									e.ToolTipText = string.Format(StringTable.StatisticsTooltipFormat(), statistics.Scheduled ? StringTable.ScheduledText() : StringTable.ManualText(), statistics.Predict ? StringTable.PredictedText() : "Enable", TimeFormatter.NormalizeDate(statistics.LastCopyTimestamp), totals);
								}
							}
						}
					}
				}
			}
		}
		/// <summary>
		/// Both the grid's counts and items are checked, because Reload replaces items separately
		/// from clearing and adding rows.
		/// </summary>
		private bool IsValidCell(int row, int column) {
			return row < base.Rows.Count && row >= 0 && column < base.Columns.Count && column >= 0 && this.items != null && row < this.items.Count;
		}
		private bool IsValidRow(int row) {
			return row < base.Rows.Count && row >= 0 && this.items != null && row < this.items.Count;
		}
		internal void Redraw() {
			this.Invalidate();
		}
		/// <summary>
		/// Called for every visible cell. The colours are reset first so that styles from an
		/// earlier state do not linger. The indentation prefix adds "- " per depth level plus
		/// "&gt;" when the depth is above 0: depth 2 gives "- - &gt;", and depth 0 gives nothing.
		/// The prefix is used only in the source and target columns.
		/// </summary>
		protected override void OnCellValueNeeded(DataGridViewCellValueEventArgs e) {
			if (!this.IsValidCell(e.RowIndex, e.ColumnIndex)) {
				return;
			}
			DataGridViewCell dataGridViewCell = base.Rows[e.RowIndex].Cells[e.ColumnIndex];
			if (e.ColumnIndex != this.expandColumn) {
				dataGridViewCell.Style.ForeColor = this.cellForeColor;
			}
			dataGridViewCell.Style.BackColor = base.BackgroundColor;
			ReminderNode item = this.items[e.RowIndex];
			int depth = item.GetDepth();
			string text = string.Empty;
			while (depth-- > 0) {
				text += "- ";
			}
			if (item.GetDepth() > 0) {
				text += ">";
			}
			// Childless rows show the plain header string. Rows with children show the expand
			// glyph when collapsed and the other glyph when expanded.
			if (e.ColumnIndex == this.expandColumn) {
				if (!(item.GetChildCount() > 0)) {
					e.Value = StringTable.GetString10();
					return;
				}
				bool collapsed = !item.IsExpanded();
				e.Value = collapsed ? StringTable.ExpandGlyph() : StringTable.GetString12();
				return;
			}
			if (e.ColumnIndex == this.iconColumn) {
				e.Value = CopySetResources.Instance.GetImage(item);
				return;
			}
			if (e.ColumnIndex == this.pathColumn) {
				string text2 = item.GetFullPath();
				CopySetLink link = item.GetTarget() as CopySetLink;
				if (link != null) {
					// For example, a link with LinkCount 3 shows "To <path> (3 copy modes)". A
					// link with LinkCount 1 shows only the "To " prefix.
					text2 = "To " + text2;
					if (link.LinkCount > 1) {
						text2 += string.Format(" ({0} copy modes)", link.LinkCount);
					}
				}
				e.Value = text2;
				return;
			}
			if (e.ColumnIndex == this.enabledColumn) {
				e.Value = item.IsEnabled();
				return;
			}
			if (e.ColumnIndex == this.nextTimeColumn) {
				e.Value = item.GetNextTimeText();
				return;
			}
			if (e.ColumnIndex == this.modeColumn) {
				e.Value = CopyModeExtensions.GetCopyModeTooltip(item.GetCopyMode());
				return;
			}
			if (e.ColumnIndex == this.progressColumn) {
				int progress = item.GetProgressPercent();
				// A negative percentage leaves e.Value unset, so the cell draws no bar.
				if (progress >= 0) {
					e.Value = progress;
					return;
				}
			} else {
				if (e.ColumnIndex == this.sourceDeviceColumn) {
					e.Value = FileStorageResources.Instance.GetIcon(item.GetSourceItem());
					return;
				}
				if (e.ColumnIndex == this.sourceColumn) {
					e.Value = text + item.GetSourceRoot();
					return;
				}
				if (e.ColumnIndex == this.targetDeviceColumn) {
					e.Value = FileStorageResources.Instance.GetIcon(item.GetTargetItem());
					return;
				}
				if (e.ColumnIndex == this.targetColumn) {
					e.Value = text + item.GetTargetRoot();
					return;
				}
				if (e.ColumnIndex == this.watchColumn) {
					e.Value = item.IncludesSubdirectories();
					return;
				}
				if (e.ColumnIndex == this.fileCountColumn) {
					// Negative counts and sizes become an empty string, so rows without statistics
					// show blank cells.
					int count = item.GetEntryCount();
					e.Value = ((count >= 0) ? (object)count : string.Empty);
					return;
				}
				if (e.ColumnIndex == this.fileSizeColumn) {
					long num = item.GetSize();
					e.Value = ((num >= 0L) ? (object)num : string.Empty);
					return;
				}
				if (e.ColumnIndex == this.filterUsageColumn) {
					e.Value = item.GetFilterUsageLabel();
					return;
				}
				if (e.ColumnIndex == this.filterColumn) {
					e.Value = item.GetFilterPattern();
				}
			}
		}
		/// <summary>
		/// Runs only when a value exists. It sets the row colour and decides editability: only the
		/// Enabled and Watch columns can be edited, Watch only for copy sets, and nothing while a
		/// job runs. A link whose source or target path changed shows that column in blue.
		/// </summary>
		protected override void OnCellFormatting(DataGridViewCellFormattingEventArgs e) {
			if (e.Value != null) {
				if (!this.IsValidCell(e.RowIndex, e.ColumnIndex)) {
					return;
				}
				ReminderNode item = this.items[e.RowIndex];
				e.CellStyle.BackColor = this.GetRowBackColor(e.RowIndex);
				DataGridViewCell dataGridViewCell = base.Rows[e.RowIndex].Cells[e.ColumnIndex];
				dataGridViewCell.ReadOnly = (item.HasJob() || (e.ColumnIndex != this.enabledColumn && e.ColumnIndex != this.watchColumn) || (e.ColumnIndex == this.watchColumn && !item.IsCopySet()));
				Color color = Color.Blue;
				if (e.ColumnIndex == this.sourceColumn) {
					CopySetLink link = item.GetTarget() as CopySetLink;
					if (link != null && link.GetSourcePath() != link.CopySet.GetSourceDirectory()) {
						e.CellStyle.ForeColor = color;
					}
				} else if (e.ColumnIndex == this.targetColumn) {
					CopySetLink link = item.GetTarget() as CopySetLink;
					if (link != null && link.GetTargetPath() != link.CopySet.GetTargetDirectory()) {
						e.CellStyle.ForeColor = color;
					}
				} else if (e.ColumnIndex == this.fileCountColumn) {
					if (e.Value is int && (int)e.Value < 0) {
						e.Value = string.Empty;
						e.FormattingApplied = true;
					}
				} else if (e.ColumnIndex == this.fileSizeColumn) {
					// Non-negative sizes are turned into byte-size text, and anything else becomes
					// blank. FormattingApplied tells the grid not to convert the value again.
					if (e.Value is long && (long)e.Value >= 0L) {
						e.Value = Utilities.FormatByteSize((long)e.Value, 1);
					} else {
						e.Value = string.Empty;
					}
					e.FormattingApplied = true;
				}
			}
			base.OnCellFormatting(e);
		}
		/// <summary>
		/// An item with no row gives -1, which is passed on as is.
		/// </summary>
		internal void FocusItem(ReminderNode item) {
			int row = this.GetRowIndex(item);
			this.EnsureRowVisible(row, true);
		}
		/// <summary>
		/// Replaces items with the registry's sorted list. The caller has to rebuild rowIndexByKey
		/// afterwards, or row lookups will point at the old order.
		/// </summary>
		private void SortBy<T>(Func<ReminderNode, T> keySelector, bool ascending) {
			this.items = CopyScheduler.CopyRegistry.GetSortedNodes<T>(keySelector, ascending);
		}
		/// <summary>
		/// The key is the lowercased column value, a '|' separator and then the lowercased display
		/// path, so equal values fall back to path order. For example, kind "Copy Set" with path
		/// "A\B" gives "copy set|a\b".
		/// </summary>
		private void SortByText<T>(Func<ReminderNode, T> keySelector, bool ascending) {
			this.SortBy<string>((ReminderNode item) => keySelector(item).ToString().ToLower() + '|' + item.GetDisplayPath().ToLower(), ascending);
		}
		/// <summary>
		/// Remembers the current item and column, flips the stored sort direction and re-sorts by
		/// the clicked column. Columns not listed return early, before any reindexing. The earlier
		/// item is then reselected by its target. If it cannot be found, the first row is selected
		/// instead.
		/// </summary>
		protected override void OnColumnHeaderMouseClick(global::System.Windows.Forms.DataGridViewCellMouseEventArgs e) {
			base.OnColumnHeaderMouseClick(e);
			ReminderNode selectedItem = null;
			int selectedColumn = -1;
			if (base.CurrentRow != null && base.CurrentRow.Index > -1 && base.CurrentRow.Index < this.items.Count) {
				selectedItem = this.items[base.CurrentRow.Index];
				selectedColumn = base.CurrentCell.ColumnIndex;
			}
			base.ReverseColumnSortParams(e.ColumnIndex);
			// The value passed to the sort is the negation of the stored flag after the flip.
			bool ascending = !base.sortParams.AscendingOrder;
			if (e.ColumnIndex == this.expandColumn) {
				this.SortBy<int>((ReminderNode item) => item.CountDescendants(), ascending);
			} else if (e.ColumnIndex == this.iconColumn) {
				this.SortByText<string>((ReminderNode item) => item.GetKindLabel(), ascending);
			} else if (e.ColumnIndex == this.pathColumn) {
				this.SortBy<string>((ReminderNode item) => item.GetDisplayPath(), ascending);
			} else if (e.ColumnIndex == this.enabledColumn) {
				this.SortByText<string>((ReminderNode item) => item.IsEnabled().ToString(), ascending);
			} else if (e.ColumnIndex == this.nextTimeColumn) {
				this.SortByText<string>((ReminderNode item) => item.GetNextTimeText(), ascending);
			} else if (e.ColumnIndex == this.modeColumn) {
				this.SortByText<string>((ReminderNode item) => CopyModeExtensions.GetCopyModeLabel(item.GetCopyMode()), ascending);
			} else if (e.ColumnIndex == this.progressColumn) {
				this.SortBy<int>((ReminderNode item) => item.GetProgressPercent(), ascending);
			} else if (e.ColumnIndex == this.sourceDeviceColumn) {
				this.SortByText<string>((ReminderNode item) => ((int)FileStorageResources.Instance.GetImageIndex(item.GetSourceItem())).ToString(), ascending);
			} else if (e.ColumnIndex == this.sourceColumn) {
				this.SortByText<string>((ReminderNode item) => TextHelper.ToSortKey(item.GetSourceRoot()), ascending);
			} else if (e.ColumnIndex == this.targetDeviceColumn) {
				this.SortByText<string>((ReminderNode item) => ((int)FileStorageResources.Instance.GetImageIndex(item.GetTargetItem())).ToString(), ascending);
			} else if (e.ColumnIndex == this.targetColumn) {
				this.SortByText<string>((ReminderNode item) => TextHelper.ToSortKey(item.GetTargetRoot()), ascending);
			} else if (e.ColumnIndex == this.watchColumn) {
				this.SortByText<string>((ReminderNode item) => (item.IsCopySet() && item.IncludesSubdirectories()).ToString(), ascending);
			} else if (e.ColumnIndex == this.fileCountColumn) {
				this.SortBy<int>((ReminderNode item) => item.GetEntryCount(), ascending);
			} else if (e.ColumnIndex == this.fileSizeColumn) {
				this.SortBy<long>((ReminderNode item) => item.GetSize(), ascending);
			} else if (e.ColumnIndex == this.filterUsageColumn) {
				this.SortByText<string>((ReminderNode item) => item.GetFilterUsageLabel(), ascending);
			} else if (e.ColumnIndex == this.filterColumn) {
				this.SortByText<string>((ReminderNode item) => item.GetFilterPattern(), ascending);
			} else {
				return;
			}
			this.RebuildRowIndex();
			if (selectedItem != null && this.rowIndexByKey.ContainsKey(selectedItem.GetTarget())) {
				// Holding selectionFlag during the reselect means that only the row position
				// changes, and no ItemSelected is raised for the same item.
				this.selectionFlag.RunWhileBusy(() => this.SelectRow(this.rowIndexByKey[selectedItem.GetTarget()], selectedColumn));
			} else {
				this.SelectRow(0, DefaultColumn);
			}
			this.UpdateRowVisibility(true);
			this.Invalidate();
		}
		/// <summary>
		/// Stops the timer, leaves selectionFlag busy so no further selection events go out, turns
		/// off search and removes every handler that SetUpGrid added, including the static settings
		/// subscription.
		/// </summary>
		internal void UnhookHandlers() {
			this.unhooked = true;
			this.progressTimer.Enabled = false;
			this.selectionFlag.SetBusy(true);
			this.SetSearchEnabled(false);
			this.expandAllMenuItem.Click -= this.OnExpandAllClick;
			this.collapseAllMenuItem.Click -= this.OnCollapseAllClick;
			this.addSubsetMenuItem.Click -= this.OnAddSubsetClick;
			this.editMenuItem.Click -= this.OnEditClick;
			this.cancelCopyMenuItem.Click -= this.OnCancelCopyClick;
			this.openSourceMenuItem.Click -= this.OnOpenSourceClick;
			this.openTargetMenuItem.Click -= this.OnOpenTargetClick;
			this.goToCopySetMenuItem.Click -= this.OnGoToCopySetClick;
			this.copyTrackMenuItem.Click -= this.OnCopyTrackClick;
			this.moveTrackMenuItem.Click -= this.OnMoveTrackClick;
			this.pasteMenuItem.Click -= this.OnPasteClick;
			this.cancelTrackMenuItem.Click -= this.OnCancelTrackClick;
			this.rescanMenuItem.Click -= this.OnRescanClick;
			this.rescanFullMenuItem.Click -= this.OnRescanFullClick;
			UserSettings.StateChanged -= new EventHandler<EventArgs>(this.OnSettingsChanged);
		}
		/// <summary>
		/// Maps each target to its current position. A target that appears twice makes Add throw.
		/// </summary>
		private void RebuildRowIndex() {
			this.rowIndexByKey.Clear();
			for (int i = 0; i < this.items.Count; i++) {
				this.rowIndexByKey.Add(this.items[i].GetTarget(), i);
			}
		}
		/// <summary>
		/// Rebuild order matters. The current cell is cleared under selectionFlag before rows go,
		/// so no selection event refers to removed rows. items is replaced and the same number of
		/// rows is added. The index is rebuilt before anything selects. selectionFlag is released
		/// before SelectRow, so the first-row selection does raise ItemSelected.
		/// </summary>
		internal void Reload(bool stopRunners = true, bool selectFirst = true) {
			Form form = base.FindForm();
			// The busy cursor is shown only when the form is visible and fully opaque.
			BusyScope busyScope = (form.Visible && form.Opacity == 1.0) ? new BusyScope(form, false) : null;
			if (stopRunners) {
				CopyScheduler.DisconnectCredentials(false);
			}
			// Scheduling is paused and the registry re-sorted before the list is read back from
			// it.
			CopyScheduler.PauseAll(false);
			CopyScheduler.CopyRegistry.SortEverything();
			base.SuspendDrawing();
			this.selectionFlag.SetBusy(true);
			base.CurrentCell = null;
			base.Rows.Clear();
			this.items = CopyScheduler.CopyRegistry.GetSortedNodes<string>((ReminderNode item) => item.GetDisplayPath(), false);
			base.SetColumnSortParams(this.pathColumn, true);
			base.AddRows(this.items.Count);
			this.RebuildRowIndex();
			this.RefreshLayout();
			this.selectionFlag.SetBusy(false);
			if (selectFirst) {
				this.SelectRow(0, DefaultColumn);
			}
			// false here skips scrolling. Visibility is recomputed because the new rows start
			// visible regardless of collapsed ancestors.
			this.UpdateRowVisibility(false);
			base.ResumeDrawing(false);
			if (busyScope != null) {
				busyScope.End();
			}
			this.RaiseListChanged();
		}
		/// <summary>
		/// Reports only real changes: a new non-null item is remembered and announced, and no
		/// current row is announced with null. Nothing is reported while selectionFlag is busy.
		/// </summary>
		protected override void OnSelectionChanged(EventArgs e) {
			if (!this.selectionFlag.IsBusy()) {
				ReminderNode item = this.GetCurrentItem();
				if (item != null) {
					if (item != this.lastSelected) {
						this.lastSelected = item;
						this.OnItemSelected(item);
						return;
					}
				} else {
					this.RaiseItemSelected(new NodeEventArgs(null));
				}
			}
		}
		/// <summary>
		/// The checkbox columns edit the node directly. Enabled flips the item's state and notifies
		/// listeners and the scheduler. Watch flips IncludeSubdirectories, but only for CopySet
		/// targets.
		/// </summary>
		protected override void OnCellValueChanged(DataGridViewCellEventArgs e) {
			base.OnCellValueChanged(e);
			if (!this.IsValidCell(e.RowIndex, e.ColumnIndex)) {
				return;
			}
			if (!this.valueChangeFlag.IsBusy()) {
				ReminderNode item = this.items[e.RowIndex];
				if (e.ColumnIndex == this.enabledColumn) {
					// The item's state is toggled rather than read from the cell, so each change
					// event counts as exactly one flip.
					item.SetEnabled(!item.IsEnabled());
					this.RaiseListChanged();
					CopyScheduler.RaiseStateChanged();
					return;
				}
				if (e.ColumnIndex == this.watchColumn) {
					CopySet copySet = item.GetTarget() as CopySet;
					if (copySet != null) {
						copySet.IncludeSubdirectories = !copySet.IncludeSubdirectories;
					}
				}
			}
		}
		private void RaiseListChanged() {
			this.WrapperListChanged?.Invoke(this, new EventArgs());
		}
		/// <summary>
		/// Changes only the current row, through SetCopyEnabled. Unlike a checkbox edit,
		/// WrapperListChanged is not raised.
		/// </summary>
		internal void SetCurrentEnabled(bool enabled) {
			ReminderNode item = this.GetCurrentItem();
			if (item != null) {
				item.SetCopyEnabled(enabled, true);
			}
			this.Invalidate();
		}
		/// <summary>
		/// Applies the state to every item, hidden rows included, and only repaints.
		/// </summary>
		internal void SetAllEnabled(bool enabled) {
			foreach (ReminderNode item in this.items) {
				item.SetEnabled(enabled);
			}
			this.Invalidate();
		}
		/// <summary>
		/// Beeps when there is no current row or the path could not be opened.
		/// </summary>
		internal void OpenSourceFolder() {
			ReminderNode item = this.GetCurrentItem();
			if (item == null || !Utilities.OpenPathInExplorer(item.GetFullSourcePath())) {
				DialogHelper.Beep(this);
			}
		}
		internal void OpenTargetFolder() {
			ReminderNode item = this.GetCurrentItem();
			if (item == null || !Utilities.OpenPathInExplorer(item.GetFullTargetPath())) {
				DialogHelper.Beep(this);
			}
		}
		/// <summary>
		/// Header rows and the two checkbox columns are ignored. A link's path cell jumps to its
		/// copy set. A device cell opens the storage editor and repaints on success. Source and
		/// target cells request the directory. Any other cell activates an idle item or beeps if a
		/// job runs.
		/// </summary>
		protected override void OnCellDoubleClick(DataGridViewCellEventArgs e) {
			if (e.RowIndex >= 0 && e.ColumnIndex != this.enabledColumn && e.ColumnIndex != this.watchColumn) {
				ReminderNode item = this.GetCurrentItem();
				if (item != null) {
					if (e.ColumnIndex == this.pathColumn) {
						CopySetLink link = item.GetTarget() as CopySetLink;
						if (link != null) {
							this.SelectCopySet(link.CopySet);
							return;
						}
					}
					if (e.ColumnIndex == this.sourceDeviceColumn || e.ColumnIndex == this.targetDeviceColumn) {
						CopyItem device = (e.ColumnIndex == this.sourceDeviceColumn) ? item.GetSourceItem() : item.GetTargetItem();
						if (MainForm.EditStorage(this, device)) {
							this.Invalidate();
							return;
						}
					} else {
						if (e.ColumnIndex == this.sourceColumn) {
							this.RequestDirectory(item, CopySet.DirectoryType.Source);
							return;
						}
						if (e.ColumnIndex == this.targetColumn) {
							this.RequestDirectory(item, CopySet.DirectoryType.Target);
							return;
						}
						if (!item.HasJob()) {
							this.OnItemActivated(item);
							return;
						}
						DialogHelper.Beep(this);
					}
				}
			}
		}
		/// <summary>
		/// Pushes fresh values into the progress, count and size cells of running rows only.
		/// </summary>
		internal void RefreshCellValues() {
			for (int i = 0; i < base.Rows.Count; i++) {
				if (this.items[i].IsRunning()) {
					this.UpdateCellValue(this.progressColumn, i);
					this.UpdateCellValue(this.fileCountColumn, i);
					this.UpdateCellValue(this.fileSizeColumn, i);
				}
			}
		}
		/// <summary>
		/// Children are invalidated with skipUpdate true, so the progress column is recomputed and
		/// Update is called once for the whole subtree, at the top level.
		/// </summary>
		internal void InvalidateItem(ReminderNode item, bool includeChildren = true, bool skipUpdate = false) {
			if (item != null) {
				int row = this.GetRowIndex(item);
				if (row >= 0 && row < base.RowCount) {
					base.InvalidateRow(row);
					if (includeChildren) {
						foreach (ReminderNode child in item.GetChildren()) {
							this.InvalidateItem(child, true, true);
						}
					}
					if (!skipUpdate) {
						this.UpdateProgressColumn();
						this.Update();
					}
				}
			}
		}
		/// <summary>
		/// Counts running absolute sets and links for which FindJob on the current job's mode
		/// returns a different job. With one or more, the column and the timer follow the Progress
		/// flag. With none, both are turned off, and the current cell is first moved to the path
		/// column so it does not sit in the hidden column. Layout is refreshed only when visibility
		/// actually changed.
		/// </summary>
		private void UpdateProgressColumn() {
			bool wasVisible = base.Columns[this.progressColumn].Visible;
			int count = 0;
			foreach (ReminderNode item in this.items) {
				if (item.GetTarget() is AbsoluteCopySet || item.GetTarget() is CopySetLink) {
					if (item.IsRunning()) {
						CopyItem2 job = item.GetCurrentJob();
						if (job != null) {
							CopyItem2 found = item.FindJob(job.Mode);
							if (found != null && found != job) {
								count++;
							}
						}
					}
				}
			}
			if (count > 0) {
				this.progressTimer.Enabled = base.Columns[this.progressColumn].Visible = this.columnFlags.HasFlag(CopyWrapperColumns.Progress);
			} else if (count == 0) {
				if (base.CurrentCell != null && base.CurrentCell.ColumnIndex == this.progressColumn) {
					base.CurrentCell = base.Rows[base.CurrentCell.RowIndex].Cells[this.pathColumn];
				}
				this.progressTimer.Enabled = base.Columns[this.progressColumn].Visible = false;
			}
			if (wasVisible != base.Columns[this.progressColumn].Visible) {
				this.RefreshLayout();
			}
		}
		/// <summary>
		/// While the timer is enabled, this repaints the progress column once a second.
		/// </summary>
		private void OnProgressTimerTick(object sender, EventArgs e) {
			if (!this.unhooked) {
				base.InvalidateColumn(this.progressColumn);
			}
		}
		/// <summary>
		/// Repaints the next-time cell of every row so countdown-style text is recomputed.
		/// </summary>
		internal void RefreshAllRowStates() {
			for (int i = 0; i < base.Rows.Count; i++) {
				this.InvalidateNextTimeCell(i);
			}
			this.RefreshLayout();
		}
		/// <summary>
		/// An item not in the grid gives -1, which InvalidateNextTimeCell skips.
		/// </summary>
		internal void InvalidateItemCell(ReminderNode item) {
			int row = this.GetRowIndex(item);
			this.InvalidateNextTimeCell(row);
		}
		private void InvalidateNextTimeCell(int row) {
			if (row > -1) {
				base.InvalidateCell(this.nextTimeColumn, row);
			}
		}
		/// <summary>
		/// Counts cover every item, including rows hidden under collapsed parents.
		/// </summary>
		internal int CheckedCount {
			get {
				return this.items.FindAll((ReminderNode item) => item.IsEnabled()).Count;
			}
		}
		internal int UncheckedCount {
			get {
				return this.items.FindAll((ReminderNode item) => !item.IsEnabled()).Count;
			}
		}
		internal int ItemCount {
			get {
				return this.items.Count;
			}
		}
		/// <summary>
		/// An empty list counts as all checked, and NoneChecked is also true for an empty list.
		/// </summary>
		internal bool AllChecked {
			get {
				bool result = true;
				foreach (ReminderNode item in this.items) {
					if (!item.IsEnabled()) {
						result = false;
						break;
					}
				}
				return result;
			}
		}
		internal bool NoneChecked {
			get {
				bool result = true;
				foreach (ReminderNode item in this.items) {
					if (item.IsEnabled()) {
						result = false;
						break;
					}
				}
				return result;
			}
		}
		/// <summary>
		/// Expands every ancestor of the row, then shows and scrolls to it through
		/// UpdateRowVisibility.
		/// </summary>
		private void ShowRow(int row) {
			this.items[row].ExpandAncestors();
			this.UpdateRowVisibility(true);
		}
		/// <summary>
		/// Positions that fail IsValidCell, such as -1 from GetRowIndex, are ignored. A hidden row
		/// is revealed first. Selection happens only if the target cell's column is visible.
		/// lastSelected is cleared so ItemSelected fires even for the same item, unless
		/// selectionFlag is busy.
		/// </summary>
		private void SelectRow(int row, int column = DefaultColumn) {
			if (this.IsValidCell(row, column)) {
				DataGridViewRow dataGridViewRow = base.Rows[row];
				if (!dataGridViewRow.Visible) {
					this.ShowRow(row);
				}
				if (dataGridViewRow.Cells[column].Visible) {
					dataGridViewRow.Selected = true;
					base.CurrentCell = dataGridViewRow.Cells[column];
					this.EnsureCurrentRowVisible(true);
					if (!this.selectionFlag.IsBusy()) {
						this.lastSelected = null;
						this.OnSelectionChanged(new EventArgs());
					}
				}
			}
		}
		/// <summary>
		/// Returns the row that was targeted, or -1 when the item is not in the grid.
		/// </summary>
		internal int SelectItem(ReminderNode item) {
			int row = this.GetRowIndex(item);
			this.SelectRow(row, DefaultColumn);
			return row;
		}
		/// <summary>
		/// A linear search that selects the first item whose target id equals the key. Returns -1
		/// when there is no match.
		/// </summary>
		internal int SelectItemByKey(string key) {
			int row = -1;
			foreach (ReminderNode item in this.items) {
				if (item.GetTargetId() == key) {
					row = this.GetRowIndex(item);
					this.SelectRow(row, DefaultColumn);
					break;
				}
			}
			return row;
		}
		/// <summary>
		/// A throwaway ReminderNode is enough here, because lookup uses its GetTarget() against
		/// rowIndexByKey.
		/// </summary>
		internal int SelectCopySet(CopySet copySet) {
			return this.SelectItem(new ReminderNode(copySet));
		}
		internal int SelectEntry(CopyGroup group) {
			return this.SelectItem(new ReminderNode(group));
		}
		internal int SelectAbsoluteSet(CopySetLink link) {
			return this.SelectItem(new ReminderNode(link));
		}
		/// <summary>
		/// Returns null when there is no current row or the row lies past the end of items.
		/// </summary>
		internal ReminderNode GetCurrentItem() {
			ReminderNode result = null;
			if (base.CurrentRow != null && base.CurrentRow.Index < this.items.Count) {
				result = this.items[base.CurrentRow.Index];
			}
			return result;
		}
		private int GetRowIndex(ReminderNode item) {
			if (item != null && this.rowIndexByKey.ContainsKey(item.GetTarget())) {
				return this.rowIndexByKey[item.GetTarget()];
			}
			return -1;
		}
		/// <summary>
		/// The field is stored first because ApplyColumnFlag and UpdateProgressColumn both read it.
		/// The progress column is not set directly: it goes through UpdateProgressColumn, so it
		/// appears only while runs are active.
		/// </summary>
		internal void ApplyColumnFlags(CopyWrapperColumns flags) {
			this.columnFlags = flags;
			this.ApplyColumnFlag(this.nextTimeColumn, CopyWrapperColumns.NextCopyTime);
			this.ApplyColumnFlag(this.modeColumn, CopyWrapperColumns.ManualCopyMode);
			this.ApplyColumnFlag(this.fileCountColumn, CopyWrapperColumns.FileCount);
			this.ApplyColumnFlag(this.fileSizeColumn, CopyWrapperColumns.FileSize);
			this.ApplyColumnFlag(this.filterUsageColumn, CopyWrapperColumns.FilterUsage);
			this.ApplyColumnFlag(this.filterColumn, CopyWrapperColumns.Filter);
			this.UpdateProgressColumn();
			this.RefreshLayout();
		}
		private void ApplyColumnFlag(int column, CopyWrapperColumns flag) {
			base.Columns[column].Visible = this.columnFlags.HasFlag(flag);
		}
		/// <summary>
		/// Stretches the rightmost shown text column to fill the viewport: the filter column when
		/// it is enabled, otherwise the target column.
		/// </summary>
		internal override void RefreshLayout() {
			this.FitColumnToViewport(this.columnFlags.HasFlag(CopyWrapperColumns.Filter) ? this.filterColumn : this.targetColumn, DataGridViewAutoSizeColumnMode.AllCells);
		}
		private void RaiseItemSelected(NodeEventArgs e) {
			this.ItemSelected?.Invoke(this, e);
		}
		private void OnItemSelected(ReminderNode item) {
			this.RaiseItemSelected(new NodeEventArgs(item));
		}
		private void RaiseItemActivated(NodeEventArgs e) {
			this.ItemActivated?.Invoke(this, e);
		}
		private void OnItemActivated(ReminderNode item) {
			this.RaiseItemActivated(new NodeEventArgs(item));
		}
		private void RaiseDirectoryRequested(NodeDirectoryEventArgs e) {
			this.DirectoryRequested?.Invoke(this, e);
		}
		/// <summary>
		/// Wraps the node and the requested directory kind for the DirectoryRequested listeners.
		/// </summary>
		private void RequestDirectory(ReminderNode item, CopySet.DirectoryType type) {
			this.RaiseDirectoryRequested(new NodeDirectoryEventArgs(item, type));
		}
		/// <summary>
		/// Sends the relative set and the full flag to RescanRequested listeners. Nothing happens
		/// when no one is subscribed.
		/// </summary>
		private void RaiseRescanRequested(RelativeCopySet relativeCopySet, bool full) {
			this.RescanRequested?.Invoke(this, new CopySetChangedArgs(relativeCopySet, full));
		}
	}
}
