/*
 * Shows scheduled copy jobs in a grid, one row per job, and keeps the job object in each row's
 * Tag. A row-changed event tells listeners when a different job is selected or when one of the
 * job's check boxes is edited. SetupColumns must run before any rows are added, because it records
 * the column indices that LoadRow and OnCellValueChanged depend on. Two busy flags stop changes
 * made in code from looking like user actions. The selection flag mutes OnSelectionChanged while
 * rows are added, removed or selected in code, and the activity flag makes OnCellValueChanged
 * ignore cell writes made by LoadRow. RowEventArgs carries the job, which is null when the grid
 * was loaded with no jobs.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using App.Binding;
using Localization;
using Support;

namespace BitCopy
{
    // ----------------------------------------------------------------------------

    /// <summary>
    /// A BetterGridView which shows the scheduled copy jobs
    /// </summary>
    public class SchedulersGridView : BetterGridView
    {
        // ---------------------------------------------
        // Events
        // ---------------------------------------------

        #region Events

        /// <summary>
        /// A scheduled copy job has been selected or changed
        /// </summary>
        private EventHandler<RowEventArgs> rowChanged;

        /// <summary>
        /// Add a handler for row changes
        /// </summary>
        /// <param name="handler"></param>
        internal void AddRowChanged(EventHandler<RowEventArgs> handler)
        {
            // Handlers are multicast, so adding the same handler twice makes it run twice for each
            // row change.
            rowChanged += handler;
        }

        /// <summary>
        /// Remove a handler for row changes
        /// </summary>
        /// <param name="handler"></param>
        internal void RemoveRowChanged(EventHandler<RowEventArgs> handler)
        {
            // Removing a handler that was never added leaves the delegate unchanged.
            rowChanged -= handler;
        }

        #endregion

        // ---------------------------------------------
        // Specific Context
        // ---------------------------------------------

        #region Contexts

        private BusyFlag contextSelection = new BusyFlag();
        /// <summary>
        /// Set while LoadRow writes cell values, so that OnCellValueChanged does not copy those
        /// values back into the job as if the user had ticked a box.
        /// </summary>
        private BusyFlag contextActivity  = new BusyFlag();

        #endregion

        // ---------------------------------------------
        // Column Indices
        // ---------------------------------------------

        #region Column Indices

        private int colEnabled;            // enabled
        /// <summary>
        /// Each index is the value returned by a column helper in SetupColumns. Until that method
        /// runs they are all zero, so rows must not be loaded before the columns are built.
        /// </summary>
        private int colWakeToRun;          // wake to run
        private int colAskToRun;           // ask to run
        private int colCopyMode;           // copy mode
        private int colVerify;             // verify
        private int colStartTime;          // start time
        private int colFrequency;          // frequency
        private int colSchedule;           // schedule text

        #endregion

        // ---------------------------------------------
        // Constructor
        // ---------------------------------------------

        #region Constructor

        /// <summary>
        /// Create a new instance of the grid view
        /// </summary>
        public SchedulersGridView()
        {
            // No columns are built here; SetupColumns adds them later.
            InitializeComponent();
        }

        #endregion

        // ---------------------------------------------
        // Initialization
        // ---------------------------------------------

        #region Methods

        /// <summary>
        /// Initialize this component
        /// </summary>
        private void InitializeComponent()
        {
            ((System.ComponentModel.ISupportInitialize)this).BeginInit();
            SuspendLayout();

            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            ResumeLayout(false);
        }

        #endregion

        // ---------------------------------------------
        // Events
        // ---------------------------------------------

        #region Event Invokers

        private void OnRowChanged(RowEventArgs e)
        {
            // The null-conditional call means nothing is raised when no handler has been added.
            rowChanged?.Invoke(this, e);
        }

        private void OnRowChanged(ScheduledCopyJob job)
        {
            // The job may be null; LoadRows passes null to report an empty grid.
            OnRowChanged(new RowEventArgs(job));
        }

        #endregion

        // ---------------------------------------------
        // Properties
        // ---------------------------------------------

        #region Methods

        /// <summary>
        /// Lay out this view
        /// </summary>
        internal void SetupColumns()
        {
            BackgroundColor = Color.Honeydew;
            // The horizontal scroll bar is hidden because RefreshLayout fits the schedule column
            // to the visible width instead.
            HorizontalScrollBar.Visible = false;

            // rebuild the columns
            Rows.Clear();
            // Rows are cleared together with the columns, so any jobs shown before have to be
            // loaded again with LoadRows after this call.
            Columns.Clear();

            // The order of these calls sets the column order from left to right. Each helper's
            // return value is kept so that later code can find the column by index, not by
            // position.
            colEnabled         = AddCheckBoxColumnFixedWithTip(StringTable.ColumnEnabled(),    60,  StringTable.ColumnEnabledTip(),    true);
            colWakeToRun       = AddCheckBoxColumnFixedWithTip(StringTable.ColumnWake(),       60,  StringTable.ColumnWakeTip(),       true);
            colAskToRun        = AddCheckBoxColumnFixedWithTip(StringTable.ColumnAsk(),        60,  StringTable.ColumnAskTip(),        true);
            colCopyMode        = AddAlignedColumnWithTip(StringTable.ColumnMode(),             70,  StringTable.ColumnModeTip(),       DataGridViewContentAlignment.MiddleLeft);
            colVerify          = AddCheckBoxColumnFixedWithTip(StringTable.ColumnVerify(),     60,  StringTable.ColumnVerifyTip(),     true);
            colStartTime       = AddAlignedColumnWithTip(StringTable.ColumnStart(),            60,  StringTable.ColumnStartTip(),      DataGridViewContentAlignment.MiddleCenter);
            colFrequency       = AddAlignedColumnWithTip(StringTable.ColumnFrequency(),       200,  StringTable.ColumnFrequencyTip(),  DataGridViewContentAlignment.MiddleLeft);
            colSchedule        = AddTextColumnWithTip(StringTable.ColumnSchedule(),           200,  StringTable.ColumnScheduleTip());
            // The schedule column is never made narrower than 40 pixels, even when the viewport is
            // small.
            Columns[colSchedule].MinimumWidth = 40;

            // Sorting is disabled so row order stays the order in which jobs were added.
            DisableColumnSorting();
            RefreshLayout();
        }

        /// <summary>
        /// Placeholder
        /// </summary>
        internal void Placeholder()
        {

        }

        #endregion

        // ---------------------------------------------
        // Methods
        // ---------------------------------------------

        #region Methods UI

        /// <summary>
        /// Adjust the colums to fit the table
        /// </summary>
        internal override void RefreshLayout()
        {
            // Only the schedule column is passed to FitColumnToViewport, so it is the one column
            // sized against the visible area.
            FitColumnToViewport(colSchedule, DataGridViewAutoSizeColumnMode.AllCells);

            // Invalidate followed by Update repaints the grid at once instead of waiting for the
            // next paint message.
            Invalidate();
            Update();
        }

        #endregion

        // ---------------------------------------------
        // Font
        // ---------------------------------------------

        #region Font

        /// <summary>
        /// Change font events
        /// </summary>
        /// <param name="e"></param>
        protected override void OnFontChanged(EventArgs e)
        {
            // The base handler runs first so that the new font is in effect before the columns are
            // re-fitted.
            base.OnFontChanged(e);

            // re-layout
            RefreshLayout();
        }

        #endregion

        // ---------------------------------------------
        // Scheduled copy jobs
        // ---------------------------------------------

        #region Rows

        /// <summary>
        /// Add a scheduled copy job
        /// </summary>
        /// <param name="job"></param>
        /// <param name="select"></param>
        internal void AddRow(ScheduledCopyJob job, bool select)
        {
            // Rows.Add() appends an empty row and returns its index. The Tag must be set before
            // LoadRow, because LoadRow reads the job from the Tag and does nothing when it is not
            // a job.
            int rowIndex = Rows.Add();
            Rows[rowIndex].Tag    = job;
            Rows[rowIndex].Height = 20;
            LoadRow(rowIndex);

            // LoadRows passes false so that no row-changed event fires for each row during a bulk
            // load.
            if (select)
            {
                SelectRow(rowIndex);
            }
        }

        /// <summary>
        /// Remove a scheduled copy job
        /// </summary>
        /// <param name="job"></param>
        internal bool RemoveRow(ScheduledCopyJob job)
        {
            bool found = false;

            // Rows are matched by reference, since Tag is an object and == compares identity.
            foreach (DataGridViewRow row in Rows)
            {
                if (row.Tag == job)
                {
                    found = true;

                    // The selection flag hides the selection change caused by the removal. A
                    // single event is then raised by SelectRow(0).
                    contextSelection.SetBusy(true);
                    Rows.Remove(row);
                    contextSelection.SetBusy(false);

                    // After a removal the first row is selected, wherever the removed row was.
                    // When the grid becomes empty no row-changed event is raised here, unlike
                    // LoadRows, which reports null.
                    if (Rows.Count > 0)
                    {
                        SelectRow(0);
                    }

                    RefreshLayout();

                    // The loop stops after the first match, so at most one row is removed and it
                    // does not go on over the changed collection.
                    break;
                }
            }

            return found;
        }

        /// <summary>
        /// Select a row
        /// </summary>
        /// <param name="rowIndex"></param>
        private void SelectRow(int rowIndex)
        {
            // An out-of-range index is ignored; for example, SelectRow(0) on an empty grid does
            // nothing and raises no event.
            if ((rowIndex >= 0) && (rowIndex < RowCount))
            {
                DataGridViewRow grdRow = Rows[rowIndex];
                ScheduledCopyJob job = grdRow.Tag as ScheduledCopyJob;
                if (job != null)
                {
                    contextSelection.SetBusy(true);
                    grdRow.Selected = true;
                    // Setting CurrentCell to the first cell moves CurrentRow, which GetCurrentItem
                    // and OnCellValueChanged read. The busy flag around it stops
                    // OnSelectionChanged from raising a second event besides the one below.
                    CurrentCell = grdRow.Cells[0];
                    contextSelection.SetBusy(false);

                    OnRowChanged(job);
                }
            }
        }

        /// <summary>
        /// Load the row
        /// </summary>
        private void LoadRow(int rowIndex)
        {
            if ((rowIndex >= 0) && (rowIndex < RowCount))
            {
                DataGridViewRow grdRow = Rows[rowIndex];
                ScheduledCopyJob job = grdRow.Tag as ScheduledCopyJob;
                if (job != null)
                {
                    // The flag stays set until every cell of the row has been written, so none of
                    // these writes reaches the job-update code in OnCellValueChanged.
                    contextActivity.SetBusy(true);

                    // set the columns
                    SetCellBool(rowIndex, colEnabled,          job.Enabled);
                    SetCellBool(rowIndex, colWakeToRun,        job.WakeToRun);
                    SetCellBool(rowIndex, colAskToRun,         job.AskToRun);
                    SetCellText(rowIndex, colCopyMode,         CopyModeExtensions.GetCopyModeLabel(job.CopyMode));
                    SetCellBool(rowIndex, colVerify,           job.Verify);
                    SetCellText(rowIndex, colStartTime,        job.StartTime.ToString(StringTable.TimeFormat()));
                    // When repeat is enabled, the start-time cell's tool tip is built from the
                    // repeat interval and end time, both in the localized time format. Otherwise
                    // the tool tip is empty.
                    grdRow.Cells[colStartTime].ToolTipText = job.RepeatEnabled
                        ? StringTable.RepeatEveryPrefix() + job.RepeatInterval.ToString(StringTable.TimeFormat())
                          + StringTable.RepeatUntilPrefix() + job.RepeatUntil.ToString(StringTable.TimeFormat())
                          + StringTable.GetString158()
                        : string.Empty;

                    // The frequency text is the frequency's type key, plus the repeat suffix when
                    // repeat is enabled.
                    string frequency = job.Frequency.GetTypeKey();
                    if (job.RepeatEnabled)
                    {
                        frequency += StringTable.RepeatSuffix();
                    }
                    SetCellText(rowIndex, colFrequency,        frequency);
                    // The schedule column shows the frequency's settings value text.
                    SetCellText(rowIndex, colSchedule,         job.Frequency.ToSettingsValue());

                    contextActivity.SetBusy(false);
                }
            }
        }

        /// <summary>
        /// Refresh a scheduled copy job
        /// </summary>
        /// <param name="job"></param>
        internal void RefreshRow(ScheduledCopyJob job)
        {
            // A job that is not in the grid is ignored, and no layout refresh happens.
            DataGridViewRow row = GetRow(job);
            if (row != null)
            {
                LoadRow(row.Index);
                RefreshLayout();
            }
        }

        /// <summary>
        /// Load all scheduled copy jobs
        /// </summary>
        /// <param name="jobs"></param>
        internal void LoadRows(List<ScheduledCopyJob> jobs)
        {
            // The flag covers the whole load, so adding rows raises no selection events. Listeners
            // get a single event after the flag is cleared.
            contextSelection.SetBusy(true);
            Rows.Clear();
            foreach (ScheduledCopyJob job in jobs)
            {
                AddRow(job, false);
            }
            RefreshLayout();
            contextSelection.SetBusy(false);

            // Listeners always hear once at the end: about the first job when there are rows, or
            // about null when the list was empty.
            if (Rows.Count > 0)
            {
                SelectRow(0);
            }
            else
            {
                // The cast picks the ScheduledCopyJob overload; a bare null would match both
                // OnRowChanged overloads.
                OnRowChanged((ScheduledCopyJob)null);
            }
        }

        #region Selection

        /// <summary>
        /// A selection has changed
        /// </summary>
        /// <param name="e"></param>
        protected override void OnSelectionChanged(EventArgs e)
        {
            // Selection changes made in code are skipped here, because those paths raise the event
            // themselves.
            if (!contextSelection.IsBusy())
            {
                ScheduledCopyJob job = GetCurrentItem();
                // A row whose Tag is not a job raises no event.
                if (job != null)
                {
                    OnRowChanged(job);
                }
            }
        }

        /// <summary>
        /// Cell value changed
        /// </summary>
        /// <param name="e"></param>
        protected override void OnCellValueChanged(DataGridViewCellEventArgs e)
        {
            // Values written by LoadRow are ignored, so only user edits reach the job.
            if (!contextActivity.IsBusy())
            {
                // if a check box column changed, update the scheduled copy job
                if  (  (e.ColumnIndex == colEnabled)
                    || (e.ColumnIndex == colWakeToRun)
                    || (e.ColumnIndex == colAskToRun)
                    || (e.ColumnIndex == colVerify)
                    )
                {
                    // The check boxes are read from the current row, not from the row index in e.
                    if (CurrentRow != null)
                    {
                        ScheduledCopyJob job = CurrentRow.Tag as ScheduledCopyJob;
                        if (job != null)
                        {
                            // modified it
                            bool newEnabled = IsCellChecked(CurrentRow, colEnabled);
                            // Each flag is compared on its own, and only changed ones are copied.
                            // Ticking Verify alone, for example, leaves Enabled, WakeToRun and
                            // AskToRun equal to the job, so exactly one RaiseStateChanged and one
                            // row-changed event occur.
                            if (newEnabled != job.Enabled)
                            {
                                job.Enabled = newEnabled;
                                CopyScheduler.RaiseStateChanged();
                                OnRowChanged(job);
                            }

                            bool newVerify = IsCellChecked(CurrentRow, colVerify);
                            if (newVerify != job.Verify)
                            {
                                job.Verify = newVerify;
                                CopyScheduler.RaiseStateChanged();
                                OnRowChanged(job);
                            }

                            bool newWakeToRun = IsCellChecked(CurrentRow, colWakeToRun);
                            if (newWakeToRun != job.WakeToRun)
                            {
                                job.WakeToRun = newWakeToRun;
                                CopyScheduler.RaiseStateChanged();
                                OnRowChanged(job);
                            }

                            bool newAskToRun = IsCellChecked(CurrentRow, colAskToRun);
                            if (newAskToRun != job.AskToRun)
                            {
                                job.AskToRun = newAskToRun;
                                CopyScheduler.RaiseStateChanged();
                                OnRowChanged(job);
                            }
                        }
                    }
                }
            }

            // The base handler runs in every case, so CellValueChanged subscribers are still
            // notified even when the job was not touched.
            base.OnCellValueChanged(e);
        }

        /// <summary>
        /// Return the currently selected scheduled copy job
        /// </summary>
        /// <returns></returns>
        internal ScheduledCopyJob GetCurrentItem()
        {
            // Null when no cell is current, for example when the grid is empty.
            if (CurrentRow == null)
            {
                return null;
            }

            // The as cast returns null when the Tag is not a job.
            return CurrentRow.Tag as ScheduledCopyJob;
        }

        /// <summary>
        /// Return the row with this scheduled copy job
        /// </summary>
        /// <param name="job"></param>
        /// <returns></returns>
        private DataGridViewRow GetRow(ScheduledCopyJob job)
        {
            // Returns the first row whose Tag is this same job object, or null when none matches.
            DataGridViewRow ret = null;

            foreach (DataGridViewRow row in Rows)
            {
                if (row.Tag == job)
                {
                    ret = row;
                    break;
                }
            }

            return ret;
        }

        #endregion

        #region Tool tips

        /// <summary>
        /// Tool tips changed
        /// </summary>
        internal void ApplyToolTipSetting()
        {
            // Cell tool tips follow the ShowTrayNotifications setting.
            ShowCellToolTips = CopyScheduler.Config.ShowTrayNotifications;
        }
        
        #endregion

        #endregion
    }
}

namespace App.Binding
{
    // ----------------------------------------------------------------------------

    /// <summary>
    /// An event for a scheduled copy job row
    /// </summary>
    internal class RowEventArgs : EventArgs
    {
        // ---------------------------------------------
        // Member Variables
        // ---------------------------------------------

        #region Member Variables

        private ScheduledCopyJob job;

        #endregion

        // ---------------------------------------------
        // Constructor
        // ---------------------------------------------

        #region Constructor

        /// <summary>
        /// Create a new instance
        /// </summary>
        /// <param name="job"></param>
        internal RowEventArgs(ScheduledCopyJob job)
        {
            // The constructor stores the job through the setter; the job may be null.
            SetJob(job);
        }

        #endregion

        // ---------------------------------------------
        // Properties
        // ---------------------------------------------

        #region Properties

        /// <summary>
        /// The scheduled copy job
        /// </summary>
        internal ScheduledCopyJob GetJob()
        {
            return job;
        }

        /// <summary>
        /// Set the scheduled copy job
        /// </summary>
        /// <param name="job"></param>
        internal void SetJob(ScheduledCopyJob job)
        {
            this.job = job;
        }

        #endregion
    }
}
