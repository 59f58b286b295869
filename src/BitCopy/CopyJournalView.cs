using System;
using System.Windows.Forms;
using Localization;
using Support;

namespace BitCopy
{
    /// <summary>
    /// The journal window: every run with its errors, and the runs the schedules will start.
    /// </summary>
    internal class CopyJournalView : Form
    {
        /// <summary>   The open journal window, or null. </summary>
        internal static CopyJournalView Current;

        private readonly JournalRunsGridView runsGrid;
        private readonly JournalErrorsGridView errorsGrid;
        private readonly FutureRunsGridView futureGrid;

        private CopyJournalView()
        {
            Text = StringTable.JournalTitle();
            runsGrid = new JournalRunsGridView { Dock = DockStyle.Fill };
            errorsGrid = new JournalErrorsGridView { Dock = DockStyle.Fill };
            futureGrid = new FutureRunsGridView { Dock = DockStyle.Fill };
            var split = new SplitContainer { Dock = DockStyle.Fill, Orientation = Orientation.Horizontal };
            split.Panel1.Controls.Add( runsGrid );
            split.Panel2.Controls.Add( errorsGrid );
            var runsTab = new TabPage( StringTable.JournalRunsTab() );
            runsTab.Controls.Add( split );
            var futureTab = new TabPage( StringTable.JournalFutureTab() );
            futureTab.Controls.Add( futureGrid );
            var tabs = new TabControl { Dock = DockStyle.Fill };
            tabs.TabPages.AddRange( new[] { runsTab, futureTab } );
            Controls.Add( tabs );
            CopyScheduler.Config.CopyJournalGeometry.Restore( this );

            // The grids share out their width among the columns: built once the window has its size.
            Load += ( s, e ) =>
            {
                runsGrid.BuildColumns();
                errorsGrid.BuildColumns();
                futureGrid.BuildColumns();
            };
            runsGrid.RunSelected += ( s, e ) =>
            {
                if( e.Run == null )
                    errorsGrid.Reset();
                else
                    errorsGrid.LoadErrors( e.Run.Issues );
            };
            tabs.SelectedIndexChanged += ( s, e ) =>
            {
                if( tabs.SelectedTab == futureTab )
                    futureGrid.LoadRuns( true );
            };
            Activated += ( s, e ) => MainForm.Instance?.MarkFrontWindow( MainForm.SecondaryViewType.CopyJournalType );
        }

        /// <summary>   Opens the journal, or brings the open one forward. </summary>
        internal static CopyJournalView ShowJournal()
        {
            if( Current == null )
            {
                Current = new CopyJournalView();
                Current.Show();
                Current.RefreshJournal();
            }
            Current.Activate();
            return Current;
        }

        /// <summary>   Hands a finished run on to the open journal, from any thread. </summary>
        internal static void AddNewRun( CopyItem2 run )
        {
            CopyJournalView view = Current;
            if( view != null )
                UiDispatcher.RunOnUiThreadAsync( view, () => view.runsGrid.AddRun( run, false ) );
        }

        /// <summary>   Reloads the runs, keeping the selected one. </summary>
        internal void RefreshJournal()
        {
            runsGrid.RebuildRows( true );
        }

        internal void SelectRun( CopyItem2 run )
        {
            runsGrid.SelectRun( run );
        }

        protected override void OnFormClosed( FormClosedEventArgs e )
        {
            CopyScheduler.Config.CopyJournalGeometry = new WindowGeometry( Size, Location, WindowState == FormWindowState.Maximized );
            Current = null;
            base.OnFormClosed( e );
        }
    }
}
