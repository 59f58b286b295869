/*
 * The main window builds its menu and its panes in code once a licence check has passed, and from
 * then on mediates between those controls and the static CopyScheduler. Grid selection drives the
 * schedules grid, the schedule editor and the runs panel through the shared currentNode. Commands
 * change the copy registry, publish the status and raise the state change; scheduler listeners
 * marshal their UI work to the UI thread. A 30-second timer keeps the schedules checked. Whether
 * grid is null tells the closing code whether the start ever finished, so the listeners, the timer
 * and the saved geometry are torn down only after a full start.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using App.Binding;
using BitCopy.Items;
using Localization;
using Support;

namespace BitCopy
{
    /// <summary>
    /// The main window: the host of the copy sets grid, the schedule pane, the runs panel and the
    /// activity log, and the owner of the timer that drives the schedules.
    /// </summary>
    public partial class MainForm : Form
    {
        /// <summary>   The secondary windows that tell the main window they are in front. </summary>
        internal enum SecondaryViewType { HistoryLogType, CopyJournalType }

        /// <summary>   The one main window, or null before it is made and after it is closed. </summary>
        internal static MainForm Instance;

        private MenuStrip mainMenu;
        private CopyWrappersGridView grid;
        private CopyWrapperColumnsButton columnsButton;
        private SchedulersGridView schedulesGrid;
        private SchedulePanel schedulePanel;
        private CopyRunSummaryPanel runsPanel;
        private TextBox activityLog;
        private ToolStripStatusLabel statusLabel;
        private AdBarControl adBar;
        private readonly List<ColorLegendControl> legends = new List<ColorLegendControl>();
        private TabControl tabs;
        private TabPage schedulesTab;
        private ToolStripMenuItem activityLogMenuItem;
        private ToolStripMenuItem journalMenuItem;
        private Timer scheduleTimer;
        /// <summary>
        /// The node last selected in the grid, or null; schedule edits, adding and removing
        /// schedules, and run changes all act on it.
        /// </summary>
        private ReminderNode currentNode;

        public MainForm()
        {
            // Set before anything else, so the static helpers and other windows can reach this
            // window as soon as it exists.
            Instance = this;
            Text = StringTable.MainFormTitle();
        }

        /// <summary>
        /// The start: the scheduler reads the configuration under the splash window, then the
        /// licence is checked; a failed check shows its message and ends the program.
        /// </summary>
        protected override void OnLoad( EventArgs e )
        {
            base.OnLoad( e );
            // The content is built only once; a later load finds the grid already made and
            // returns.
            if( grid != null )
                return;
            // The configuration must be read before the licence check and before any control reads
            // CopyScheduler.Config.
            CopyScheduler.Initialize();
            SplashScreen.CloseSplash();
            try
            {
                // Only an ApplicationException counts as a failed licence check; any other
                // exception is not caught here.
                CopyScheduler.LogLicenseDetails( CopyScheduler.LoadLicense() );
            }
            catch( ApplicationException ex )
            {
                MessageBox.Show( this, ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error );
                // Closing here leaves grid null, so OnFormClosing asks nothing and OnFormClosed
                // skips the cleanup of a start that never happened.
                Close();
                return;
            }
            StartBehindLicenseCheck();
        }

        /// <summary>
        /// The part of the start after the licence check: the content, the window's place from the
        /// settings, and the timer that runs the schedules.
        /// </summary>
        internal void StartBehindLicenseCheck()
        {
            // Layout is held while the menu and the panes are added, so the window is laid out
            // once when it resumes.
            SuspendLayout();
            BuildMenu();
            BuildContent();
            ResumeLayout();
            // The saved size and place are restored after the content exists, so the panes are
            // laid out into the restored window.
            CopyScheduler.Config.MainWindowGeometry.Restore( this );

            // The listeners are added before the grid loads, so no state change after the load is
            // missed; OnFormClosed removes the same four.
            CopyScheduler.AddLogListener( new EventHandler<LogWriteArgs>( OnLogWritten ) );
            CopyScheduler.AddStateChangedListener( new EventHandler<EventArgs>( OnStateChanged ) );
            CopyScheduler.AddRunChangedListener( new EventHandler<NodeBinding>( OnRunChanged ) );
            CopyScheduler.AddStatusListener( new EventHandler<InfoEventArgs>( OnStatusMessage ) );
            UserSettings.SettingsChanged += OnSettingsChanged;

            // The columns are set up before the flags that show or hide them are applied, and both
            // before the first reload fills the rows.
            schedulesGrid.SetupColumns();
            runsPanel.ConfigureColumns();
            grid.SetUpGrid();
            grid.ApplyColumnFlags( CopyScheduler.Config.WrapperColumns );
            grid.Reload();
            grid.ApplyTooltipSettings();
            schedulesGrid.ApplyToolTipSetting();
            runsPanel.ApplyToolTipSettings();
            adBar.RefreshTooltipState();
            // The log starts with the history kept so far; OnLogWritten appends each later
            // message.
            activityLog.Lines = CopyScheduler.LogHistory.ToArray();

            // The scheduler looks two minutes back for due runs, so a tick every half minute finds
            // each of them.
            scheduleTimer = new Timer { Interval = 30000 };
            // Each tick runs OnScheduleTimer, which checks the schedules and updates the schedule
            // editor.
            scheduleTimer.Tick += OnScheduleTimer;
            scheduleTimer.Start();
            // One check runs at once, so a due run does not wait for the first 30-second tick.
            OnScheduleTimer( this, EventArgs.Empty );
        }

        private void BuildMenu()
        {
            mainMenu = new MenuStrip();
            var file = AddMenu( mainMenu.Items, StringTable.MenuFile() );
            AddItem( file, StringTable.MenuExport(), OnExport );
            AddItem( file, StringTable.MenuImport(), OnImport );
            AddItem( file, StringTable.MenuRestore(), OnRestore );
            file.DropDownItems.Add( new ToolStripSeparator() );
            AddItem( file, StringTable.MenuExit(), ( s, e ) => Close() );

            var sets = AddMenu( mainMenu.Items, StringTable.MenuCopySets() );
            // AddItem returns the new item, so its shortcut can be set in the same statement;
            // Ctrl+N, F2 and Delete are the shortcuts ProcessShortcut can also fire for secondary
            // windows.
            AddItem( sets, StringTable.MenuNewCopySet(), ( s, e ) => NewCopySet() ).ShortcutKeys = Keys.Control | Keys.N;
            AddItem( sets, StringTable.MenuNewGroup(), ( s, e ) => NewGroup() );
            AddItem( sets, StringTable.MenuEdit(), ( s, e ) => EditNode( grid.GetCurrentItem() ) ).ShortcutKeys = Keys.F2;
            AddItem( sets, StringTable.MenuDelete(), ( s, e ) => DeleteCurrent() ).ShortcutKeys = Keys.Delete;
            sets.DropDownItems.Add( new ToolStripSeparator() );
            AddItem( sets, StringTable.MenuEnableAll(), ( s, e ) => SetAllEnabled( true ) );
            AddItem( sets, StringTable.MenuDisableAll(), ( s, e ) => SetAllEnabled( false ) );
            AddItem( sets, StringTable.MenuExpandAll(), ( s, e ) => grid.SetAllExpanded( true ) );
            AddItem( sets, StringTable.MenuCollapseAll(), ( s, e ) => grid.SetAllExpanded( false ) );
            sets.DropDownItems.Add( new ToolStripSeparator() );
            AddItem( sets, StringTable.MenuOpenSource(), ( s, e ) => grid.OpenSourceFolder() );
            AddItem( sets, StringTable.MenuOpenTarget(), ( s, e ) => grid.OpenTargetFolder() );
            sets.DropDownItems.Add( new ToolStripSeparator() );
            var copyNow = AddMenu( sets.DropDownItems, StringTable.MenuCopyNow() );
            // Each pass gets its own mode variable, so every item's lambda starts the copy in the
            // mode of its own label, not the last mode of the loop.
            foreach( CopySet.CopyMode mode in new[] { CopySet.CopyMode.CopyNewer, CopySet.CopyMode.CopyAll, CopySet.CopyMode.CopyMissing, CopySet.CopyMode.SyncTargetWithSource, CopySet.CopyMode.MergeSourceAndTarget } )
                AddItem( copyNow, CopyModeExtensions.GetCopyModeLabel( mode ), ( s, e ) => CopyNow( mode, false ) );
            // Prediction passes None; CopyNow replaces it with the node's current mode.
            AddItem( sets, StringTable.MenuPredict(), ( s, e ) => CopyNow( CopySet.CopyMode.None, true ) );
            AddItem( sets, StringTable.CancelCopyText(), ( s, e ) => CopySetCancelCopy( grid.GetCurrentItem() ) );

            var storages = AddMenu( mainMenu.Items, StringTable.MenuStorages() );
            AddItem( storages, StringTable.MenuManageDrives(), OnManageDrives );
            AddItem( storages, StringTable.MenuCredentials(), OnCredentials );

            var view = AddMenu( mainMenu.Items, StringTable.MenuView() );
            // The two View items are kept so MarkFrontWindow can tick the one whose window is in
            // front.
            activityLogMenuItem = AddItem( view, StringTable.MenuActivityLog(), ( s, e ) => ShowActivityLog() );
            journalMenuItem = AddItem( view, StringTable.MenuJournal(), ( s, e ) => CopyJournalView.ShowJournal() );

            // Setting MainMenuStrip makes this strip the form's main menu.
            MainMenuStrip = mainMenu;
        }

        private static ToolStripMenuItem AddMenu( ToolStripItemCollection items, string text )
        {
            var menu = new ToolStripMenuItem( text );
            items.Add( menu );
            return menu;
        }

        private static ToolStripMenuItem AddItem( ToolStripMenuItem menu, string text, EventHandler click )
        {
            // The click handler is wired through the item's constructor, with no image.
            var item = new ToolStripMenuItem( text, null, click );
            menu.DropDownItems.Add( item );
            return item;
        }

        private void BuildContent()
        {
            grid = new CopyWrappersGridView { Dock = DockStyle.Fill };
            columnsButton = new CopyWrapperColumnsButton { Dock = DockStyle.Right };
            var gridPanel = new Panel { Dock = DockStyle.Fill };
            // The grid is added before the right-docked button, so it is docked last and fills
            // what the button leaves.
            gridPanel.Controls.Add( grid );
            gridPanel.Controls.Add( columnsButton );

            schedulesGrid = new SchedulersGridView { Dock = DockStyle.Fill };
            schedulePanel = new SchedulePanel { Dock = DockStyle.Right };
            var addSchedule = new Button { Text = StringTable.AddButtonText(), AutoSize = true };
            var removeSchedule = new Button { Text = StringTable.RemoveButtonText(), AutoSize = true };
            addSchedule.Click += ( s, e ) => AddSchedule();
            removeSchedule.Click += ( s, e ) => RemoveSchedule();
            var scheduleButtons = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true };
            scheduleButtons.Controls.Add( addSchedule );
            scheduleButtons.Controls.Add( removeSchedule );
            schedulesTab = new TabPage( StringTable.TabSchedules() );
            // The same docking rule holds here: the fill grid is added first, then the bottom
            // buttons and the right-docked editor take their edges.
            schedulesTab.Controls.Add( schedulesGrid );
            schedulesTab.Controls.Add( scheduleButtons );
            schedulesTab.Controls.Add( schedulePanel );

            runsPanel = new CopyRunSummaryPanel { Dock = DockStyle.Fill };
            var runsTab = new TabPage( StringTable.TabRuns() );
            runsTab.Controls.Add( runsPanel );

            activityLog = new TextBox { Dock = DockStyle.Fill, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, WordWrap = false };
            var activityTab = new TabPage( StringTable.TabActivity() );
            activityTab.Controls.Add( activityLog );

            tabs = new TabControl { Dock = DockStyle.Fill };
            tabs.TabPages.AddRange( new[] { schedulesTab, runsTab, activityTab } );
            // With the setting off, the window opens on the runs tab instead of the schedules tab.
            if( !CopyScheduler.Config.ShowMainSchedules )
                tabs.SelectedTab = runsTab;

            var split = new SplitContainer { Dock = DockStyle.Fill, Orientation = Orientation.Horizontal };
            split.Panel1.Controls.Add( gridPanel );
            split.Panel2.Controls.Add( tabs );

            var legendBar = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true };
            foreach( ColorSetting color in LegendColors() )
            {
                var legend = new ColorLegendControl();
                legend.BindLegend( color );
                // The legend has no change event: its colour is that of its label.
                legend.Controls[ 0 ].BackColorChanged += OnLegendColorChanged;
                // The legends list keeps the order of LegendColors, which OnRestore relies on when
                // it binds them again.
                legends.Add( legend );
                legendBar.Controls.Add( legend );
            }

            adBar = new AdBarControl { Dock = DockStyle.Bottom };
            var status = new StatusStrip();
            statusLabel = new ToolStripStatusLabel { Spring = true, TextAlign = ContentAlignment.MiddleLeft };
            status.Items.Add( statusLabel );

            // Controls added later are docked first, so the menu ends at the top, then the status
            // strip, ad bar and legend bar at the bottom, and the split fills the rest.
            Controls.Add( split );
            Controls.Add( legendBar );
            Controls.Add( adBar );
            Controls.Add( status );
            Controls.Add( mainMenu );
            // The saved position is capped at the largest distance that still leaves the lower
            // pane its minimum size; Math.Max keeps that cap from going below the upper pane's
            // minimum. For example, a height of 400 with both minimums at 25 and a 4-pixel
            // splitter caps a saved 500 at 371.
            split.SplitterDistance = Math.Min( CopyScheduler.Config.MainSplitterPosition, Math.Max( split.Height - split.Panel2MinSize - split.SplitterWidth, split.Panel1MinSize ) );
            // Every move of the splitter is written to the configuration at once.
            split.SplitterMoved += ( s, e ) => CopyScheduler.Config.MainSplitterPosition = split.SplitterDistance;

            grid.ItemSelected += OnItemSelected;
            grid.ItemActivated += ( s, e ) => EditNode( e.GetNode() );
            grid.DirectoryRequested += OnDirectoryRequested;
            grid.RescanRequested += OnRescanRequested;
            grid.WrapperListChanged += OnWrapperListChanged;
            // The button asks for the column flags when it needs them and gets the configured
            // ones.
            columnsButton.ColumnsNeeded += ( s, e ) => columnsButton.columns = CopyScheduler.Config.WrapperColumns;
            columnsButton.ColumnsChanged += OnColumnsChanged;
            schedulesGrid.AddRowChanged( OnScheduleRowChanged );
            schedulePanel.AddScheduleChanged( OnScheduleChanged );
            // The panel posts part of its loading to itself: it needs its window before the first
            // selection, also while its tab is not shown.
            schedulePanel.CreateControl();
            // Reading Handle creates the window if it does not exist yet; the value itself is not
            // used.
            IntPtr panelWindow = schedulePanel.Handle;
        }

        #region The content's events

        private void OnItemSelected( object sender, NodeEventArgs e )
        {
            // A null node is kept as well, so the schedule commands then beep.
            currentNode = e.GetNode();
            // A node without a reminder list gets an empty list, which clears the schedules grid.
            schedulesGrid.LoadRows( currentNode?.GetReminders() ?? new List<ScheduledCopyJob>() );
            if( schedulesGrid.GetCurrentItem() == null )
                schedulePanel.LoadSchedule( null, false );
            runsPanel.SetRun( currentNode );
        }

        private void OnScheduleRowChanged( object sender, RowEventArgs e )
        {
            // The second argument is true only when the selected node's target is a copy group.
            schedulePanel.LoadSchedule( e.GetJob(), currentNode != null && currentNode.GetTarget() is CopyGroup );
        }

        private void OnDirectoryRequested( object sender, NodeDirectoryEventArgs e )
        {
            if( e.GetDirectoryType() == CopySet.DirectoryType.Source )
                grid.OpenSourceFolder();
            else
                grid.OpenTargetFolder();
        }

        private void OnRescanRequested( object sender, CopySetChangedArgs e )
        {
            RelativeCopySet copySet = e.CopySet();
            // A recursive rescan verifies the whole tree from the set's root; otherwise only this
            // set is verified.
            if( e.Recursive() )
                copySet.Root.VerifySource( true );
            else
                copySet.VerifySource( false );
            // Every row is refreshed, as a rescan from the root can change the state of rows other
            // than the clicked one.
            grid.RefreshAllRowStates();
        }

        private void OnWrapperListChanged( object sender, EventArgs e )
        {
            // The status shows the checked count and the item count around a text from the string
            // table.
            statusLabel.Text = grid.CheckedCount + StringTable.GetString33() + grid.ItemCount;
        }

        private void OnColumnsChanged( object sender, CopyWrapperColumnsEventArgs e )
        {
            // The grid takes the new flags first; then they are saved and the status is published.
            grid.ApplyColumnFlags( e.GetColumns() );
            CopyScheduler.Config.WrapperColumns = e.GetColumns();
            CopyScheduler.PublishStatus();
        }

        private void OnScheduleChanged( object sender, ScheduleEventArgs e )
        {
            // The edit goes to the schedule row that is selected now; with none selected the
            // change is dropped.
            ScheduledCopyJob job = schedulesGrid.GetCurrentItem();
            if( job == null )
                return;
            // The edited values are copied into the existing job, so the node keeps the same job
            // object.
            job.CopyFrom( e.GetSchedule() );
            schedulesGrid.RefreshRow( job );
            CopyScheduler.RaiseStateChanged();
            CopyScheduler.PublishStatus();
            // Only the selected node's cell is redrawn, as that is the node whose schedule
            // changed.
            grid.InvalidateItemCell( currentNode );
        }

        private void AddSchedule()
        {
            // A node whose reminder list is null cannot hold schedules, so adding beeps instead.
            if( currentNode == null || currentNode.GetReminders() == null )
            {
                DialogHelper.Beep( this );
                return;
            }
            // The node makes the new default reminder and the grid adds its row; the second
            // argument differs from the row added for a run change.
            schedulesGrid.AddRow( currentNode.AddDefaultReminder(), true );
            CopyScheduler.RaiseStateChanged();
            CopyScheduler.PublishStatus();
        }

        private void RemoveSchedule()
        {
            ScheduledCopyJob job = schedulesGrid.GetCurrentItem();
            if( currentNode == null || job == null )
            {
                DialogHelper.Beep( this );
                return;
            }
            // The job leaves the node before its row leaves the grid; both are needed, as the grid
            // only shows the node's list.
            currentNode.RemoveReminder( job );
            schedulesGrid.RemoveRow( job );
            CopyScheduler.RaiseStateChanged();
            CopyScheduler.PublishStatus();
        }

        private void OnLegendColorChanged( object sender, EventArgs e )
        {
            // Every legend is asked to apply its colour, and each one that reports a change
            // publishes the status and refreshes all rows, so one event can refresh more than
            // once.
            foreach( ColorLegendControl legend in legends )
            {
                if( legend.ApplyLegendColor() )
                {
                    CopyScheduler.PublishStatus();
                    grid.RefreshAllRowStates();
                }
            }
        }

        #endregion

        #region The scheduler's events

        private void OnScheduleTimer( object sender, EventArgs e )
        {
            // Due schedules are checked before the next run is announced, so the announcement
            // reflects runs this tick has just started.
            CopyScheduler.CheckSchedules();
            CopyScheduler.NotifyNextRun( DateTime.Now );
            CopyScheduler.HasPendingWork();
            // Runs last on each tick, so the schedule editor is checked after the scheduler's
            // state is current.
            schedulePanel.CheckPendingEdit();
        }

        private void OnLogWritten( object sender, LogWriteArgs e )
        {
            // Scheduler listeners hand their work to the UI thread, as the controls may only be
            // touched there.
            UiDispatcher.RunOnUiThreadAsync( this, () => activityLog.AppendText( e.GetMessage() + Environment.NewLine ) );
        }

        private void OnStateChanged( object sender, EventArgs e )
        {
            UiDispatcher.RunOnUiThreadAsync( this, () =>
            {
                grid.RefreshAllRowStates();
                runsPanel.RefreshIfSameRun( currentNode );
                // The next run is announced again because a state change can move it.
                CopyScheduler.NotifyNextRun( DateTime.Now );
            } );
        }

        private void OnRunChanged( object sender, NodeBinding e )
        {
            UiDispatcher.RunOnUiThreadAsync( this, () =>
            {
                // Run changes for any node but the selected one are ignored; nodes are compared by
                // their targets, not by the node objects.
                if( currentNode == null || e.GetNode().GetTarget() != currentNode.GetTarget() )
                    return;
                // An added reminder gets a row; any other kind removes the reminder's row.
                if( e.Kind() == ItemSourceKind.Added )
                    schedulesGrid.AddRow( e.Reminder(), false );
                else
                    schedulesGrid.RemoveRow( e.Reminder() );
            } );
        }

        private void OnStatusMessage( object sender, InfoEventArgs e )
        {
            UiDispatcher.RunOnUiThreadAsync( this, () => statusLabel.Text = e.Message );
        }

        private void OnSettingsChanged( object sender, EventArgs e )
        {
            // Each control reads the tooltip settings again; a history log window that is open
            // refreshes its find bar.
            grid.ApplyTooltipSettings();
            schedulesGrid.ApplyToolTipSetting();
            runsPanel.ApplyToolTipSettings();
            columnsButton.UpdateToolTipActive();
            adBar.RefreshTooltipState();
            foreach( ColorLegendControl legend in legends )
                legend.RefreshTooltipState();
            HistoryLogView.Instance?.RefreshFindBar();
        }

        #endregion

        #region Commands

        private void NewCopySet()
        {
            // The dialog edits a new set that is not yet in the registry, so a cancel leaves the
            // registry unchanged.
            var copySet = new AbsoluteCopySet();
            using( var dialog = new EditCopySetDialog { IsFromParent = true, EditedCopySet = copySet } )
                if( dialog.ShowDialog( this ) != DialogResult.OK )
                    return;
            // The set is added only after OK, then the registry is sorted before the grid reloads
            // and selects it.
            CopyScheduler.CopyRegistry.AbsoluteCopySets.Add( copySet );
            CopyScheduler.CopyRegistry.SortEverything();
            CopyScheduler.PublishStatus();
            grid.Reload( false, false );
            grid.SelectCopySet( copySet );
        }

        private void NewGroup()
        {
            var group = new CopyGroup();
            using( var dialog = new EditCopyGroupDialog { Group = group, IsNewGroup = true } )
                if( dialog.ShowDialog( this ) != DialogResult.OK )
                    return;
            // A new group is added after OK; unlike a new set, nothing is sorted.
            CopyScheduler.CopyRegistry.CopyGroups.Add( group );
            CopyScheduler.PublishStatus();
            grid.Reload( false, false );
            grid.SelectEntry( group );
        }

        /// <summary>   Opens the node's edit dialog: a group's for a group or link, else a set's. </summary>
        private void EditNode( ReminderNode node )
        {
            // A missing node or one with a running job cannot be edited, so it beeps.
            if( node == null || node.HasJob() )
            {
                DialogHelper.Beep( this );
                return;
            }
            // The key is taken before the dialog, as the reload afterwards makes new rows and the
            // item is found again by this key.
            string key = node.GetTargetId();
            object target = node.GetTarget();
            if( target is CopySet copySet )
            {
                // The set's root is marked busy while its dialog is open; the result is kept so
                // the mark is cleared before the result is checked.
                copySet.Root.Lock.SetBusy( true );
                DialogResult result;
                using( var dialog = new EditCopySetDialog { IsFromParent = false, EditedCopySet = copySet } )
                    result = dialog.ShowDialog( this );
                copySet.Root.Lock.SetBusy( false );
                if( result != DialogResult.OK )
                    return;
            }
            else
            {
                // A link opens its group's dialog with the link given as the starting one; any
                // other target must be a CopyGroup, as the cast requires.
                var link = target as CopySetLink;
                using( var dialog = new EditCopyGroupDialog { Group = link != null ? link.Group : (CopyGroup)target, InitialLink = link } )
                    if( dialog.ShowDialog( this ) != DialogResult.OK )
                        return;
            }
            grid.Reload( false, false );
            grid.SelectItemByKey( key );
        }

        private void DeleteCurrent()
        {
            ReminderNode node = grid.GetCurrentItem();
            if( node == null || node.HasJob() )
            {
                DialogHelper.Beep( this );
                return;
            }
            // The question is asked only when the AskToRemove setting is on; it shows the node's
            // display path after the question text.
            if( CopyScheduler.Config.AskToRemove && !DialogHelper.Confirm( this, StringTable.AskDeleteText() + node.GetDisplayPath(), false ) )
                return;
            CopySetRegistry registry = CopyScheduler.CopyRegistry;
            switch( node.GetTarget() )
            {
                case AbsoluteCopySet copySet:
                    // Links to the set are removed first, so no group keeps a link to a set that
                    // has left the registry.
                    registry.RemoveLinksTo( copySet );
                    registry.AbsoluteCopySets.Remove( copySet );
                    copySet.Detach();
                    break;
                case RelativeCopySet child:
                    // A relative set is removed only from its parent's children.
                    child.Parent.Children.Remove( child );
                    break;
                case CopyGroup group:
                    registry.CopyGroups.Remove( group );
                    break;
                case CopySetLink link:
                    // A link leaves its group's list and is detached.
                    link.Group.Links.Remove( link );
                    link.Detach();
                    break;
            }
            CopyScheduler.PublishStatus();
            // A target of any other type removes nothing, but the status is still published and
            // the grid reloaded.
            grid.Reload( false, true );
        }

        private void SetAllEnabled( bool enabled )
        {
            // The grid sets every entry; raising the state change makes listeners, including
            // OnStateChanged, refresh.
            grid.SetAllEnabled( enabled );
            CopyScheduler.RaiseStateChanged();
            CopyScheduler.PublishStatus();
        }

        /// <summary>   Starts the current node now, in the given mode or, predicting, in its last one. </summary>
        private void CopyNow( CopySet.CopyMode mode, bool predict )
        {
            ReminderNode node = grid.GetCurrentItem();
            // A missing node, one that cannot be copied, or one with a job running beeps instead
            // of starting.
            if( node == null || !node.IsCopyable() || node.HasJob() )
            {
                DialogHelper.Beep( this );
                return;
            }
            if( predict )
                mode = node.GetCopyMode();
            else
                node.SetCopyMode( mode );
            var list = new List<AbsoluteCopySet>();
            switch( node.GetTarget() )
            {
                case CopyGroup group:
                    // A group or a link starts its sets itself and returns the absolute sets to
                    // queue.
                    list.AddRange( group.StartCopy( predict, false, mode, DateTime.Now ) );
                    break;
                case CopySetLink link:
                    list.AddRange( link.StartCopy( predict, false, mode, DateTime.Now ) );
                    break;
                case CopySet copySet:
                    // A single set gets a plan on its root; the relative set is passed so the plan
                    // can name the part to copy, while an absolute set passes null through the
                    // as-cast.
                    copySet.Root.Plan = new CopyPlan( predict, false, mode, DateTime.Now, copySet as RelativeCopySet );
                    // The root is queued, so a relative set is copied as part of its root set.
                    list.Add( copySet.Root );
                    break;
            }
            // The list is queued even when empty; the state change then refreshes the rows.
            CopySessions.Enqueue( list );
            CopyScheduler.RaiseStateChanged();
        }

        internal void CopySetCancelCopy( ReminderNode node )
        {
            // Only a node with a job can cancel; anything else beeps.
            if( node == null || !node.HasJob() )
            {
                DialogHelper.Beep( this );
                return;
            }
            node.CancelCopy();
            CopyScheduler.RaiseStateChanged();
        }

        internal void EditNodeFromGrid( ReminderNode node )
        {
            EditNode( node );
        }

        private void ShowActivityLog()
        {
            // An open history log window is reused; otherwise a new one is made, then shown and
            // restored.
            var view = HistoryLogView.Instance ?? new HistoryLogView();
            view.Show();
            view.Restore();
        }

        #endregion

        #region Members the other windows call

        /// <summary>
        /// Brings the window forward; called from the single-instance listener thread, so it
        /// marshals to the UI thread.
        /// </summary>
        internal void ShowSelf()
        {
            // When called off the UI thread, the call is posted to it and returns without waiting.
            if( InvokeRequired )
            {
                BeginInvoke( new Action( ShowSelf ) );
                return;
            }
            // A minimised window is restored before it is shown and activated, so it comes back in
            // its normal size.
            if( WindowState == FormWindowState.Minimized )
                WindowState = FormWindowState.Normal;
            Show();
            Activate();
        }

        /// <summary>   Opens the journal at the given run. </summary>
        internal void ShowCopyItem( CopyItem2 run )
        {
            // ShowJournal returns the journal window, which then selects the run.
            CopyJournalView.ShowJournal().SelectRun( run );
        }

        /// <summary>   Shows the copy set of a run of the journal in the main window. </summary>
        internal void OpenRun( CopyItem2 run )
        {
            // A run with no parent set only brings the window forward.
            if( run.Parent != null )
                grid.SelectCopySet( run.Parent );
            ShowSelf();
        }

        /// <summary>   Gives a secondary window the main menu's shortcut keys. </summary>
        internal bool ProcessMenuShortcut( Form form, Keys keyData )
        {
            // The whole main menu is searched for an item whose shortcut matches the keys.
            return ProcessShortcut( mainMenu.Items, keyData );
        }

        private static bool ProcessShortcut( ToolStripItemCollection items, Keys keyData )
        {
            // The search goes depth first: each enabled item is checked, then its submenu;
            // disabled items and their submenus are skipped.
            foreach( ToolStripItem item in items )
            {
                if( item is ToolStripMenuItem menuItem && menuItem.Enabled )
                {
                    // Keys.None never matches, so items without a shortcut are never clicked.
                    if( menuItem.ShortcutKeys == keyData && keyData != Keys.None )
                    {
                        // The first match is clicked and the search stops; true tells the caller
                        // the keys were used.
                        menuItem.PerformClick();
                        return true;
                    }
                    if( ProcessShortcut( menuItem.DropDownItems, keyData ) )
                        return true;
                }
            }
            return false;
        }

        /// <summary>   Empties the activity log and the history the log window shows. </summary>
        internal void ClearActivityLogHelper()
        {
            // The history list belongs to the scheduler and is locked while it is cleared; the
            // text box is cleared afterwards.
            lock( CopyScheduler.LogHistory )
                CopyScheduler.LogHistory.Clear();
            activityLog.Clear();
        }

        /// <summary>   Marks in the View menu which secondary window is in front. </summary>
        internal void MarkFrontWindow( SecondaryViewType view )
        {
            // Both items are set on each call, so at most one of them is ticked.
            activityLogMenuItem.Checked = view == SecondaryViewType.HistoryLogType;
            journalMenuItem.Checked = view == SecondaryViewType.CopyJournalType;
        }

        /// <summary>   Asks, from any thread, whether to try a missing path again. </summary>
        internal bool AskForMissingPath( Control owner, string title, string text )
        {
            // The question runs on the UI thread and the answer is read after the call returns; if
            // the question never runs, false means no retry.
            bool retry = false;
            UiDispatcher.RunOnUiThread( this, () => retry = DialogHelper.AskToRetry( owner, title, text ) );
            return retry;
        }

        /// <summary>   Asks, from any thread, to abort, retry or ignore. </summary>
        internal DialogResult AskAbortRetryIgnore( IWin32Window owner, string title, string text )
        {
            // Abort is the answer used when no dialog result is set.
            DialogResult result = DialogResult.Abort;
            UiDispatcher.RunOnUiThread( this, () => result = MessageBox.Show( owner, text, title, MessageBoxButtons.AbortRetryIgnore, MessageBoxIcon.Warning ) );
            return result;
        }

        /// <summary>   Gives a secondary window the main window's colours. </summary>
        internal static void ApplyColorTheme( Form form )
        {
            // Without a main window the form keeps its own colours.
            if( Instance == null )
                return;
            form.BackColor = Instance.BackColor;
            form.ForeColor = Instance.ForeColor;
        }

        /// <summary>   Selects the node with the given key and shows its schedules. </summary>
        internal void ShowNodeSchedule( string key )
        {
            grid.SelectItemByKey( key );
            tabs.SelectedTab = schedulesTab;
            ShowSelf();
        }

        /// <summary>   Edits a drive or share location; true when it was changed. </summary>
        internal static bool EditStorage( Control owner, CopyItem item )
        {
            Form dialog;
            // A mapped drive and a network share each have their own dialog; any other item opens
            // none and returns false.
            if( item is DriveItem drive )
                dialog = new EditMappedDriveDialog { MappedDriveSettings = drive };
            else if( item is ShareItem share )
                dialog = new EditNetworkShareDialog { item = share };
            else
                return false;
            // The dialog is disposed after it closes; only OK counts as a change.
            using( dialog )
                return dialog.ShowDialog( owner ) == DialogResult.OK;
        }

        internal static bool IsInForeground()
        {
            // True only while this main window is the application's active form.
            return Instance != null && Form.ActiveForm == Instance;
        }

        #endregion

        protected override void OnFormClosing( FormClosingEventArgs e )
        {
            // The question is asked only after a full start, for a close by the user, with
            // AskToClose on; a no answer cancels the close.
            if( grid != null && e.CloseReason == CloseReason.UserClosing && CopyScheduler.Config.AskToClose
                && !DialogHelper.Confirm( this, StringTable.AskCloseText() ) )
            {
                e.Cancel = true;
                return;
            }
            base.OnFormClosing( e );
        }

        protected override void OnFormClosed( FormClosedEventArgs e )
        {
            // The cleanup runs only when the start built the content; a window closed by a failed
            // licence check skips it.
            if( grid != null )
            {
                // The timer stops first, so no tick reaches controls that are being torn down.
                scheduleTimer.Stop();
                grid.ItemSelected -= OnItemSelected;
                schedulesGrid.RemoveRowChanged( OnScheduleRowChanged );
                grid.UnhookHandlers();
                adBar.StopRotation();
                // A new delegate for the same method on this window equals the one added, so each
                // remove takes off the listener added at start.
                CopyScheduler.RemoveLogListener( new EventHandler<LogWriteArgs>( OnLogWritten ) );
                CopyScheduler.RemoveStateChangedListener( new EventHandler<EventArgs>( OnStateChanged ) );
                CopyScheduler.RemoveRunChangedListener( new EventHandler<NodeBinding>( OnRunChanged ) );
                CopyScheduler.RemoveStatusListener( new EventHandler<InfoEventArgs>( OnStatusMessage ) );
                UserSettings.SettingsChanged -= OnSettingsChanged;
                HistoryLogView.Instance?.Close();
                CopyJournalView.Current?.Close();
                // In a maximised or minimised window the restore bounds are saved, so the next
                // start gets the normal size and place, plus the maximised flag.
                CopyScheduler.Config.MainWindowGeometry = new WindowGeometry( WindowState == FormWindowState.Normal ? Size : RestoreBounds.Size,
                    WindowState == FormWindowState.Normal ? Location : RestoreBounds.Location, WindowState == FormWindowState.Maximized );
                // The scheduler shuts down last, after the listeners are gone and the settings are
                // set.
                CopyScheduler.Shutdown( false );
            }
            // Instance is cleared on every close, also after a failed start.
            Instance = null;
            base.OnFormClosed( e );
        }
    }
}
