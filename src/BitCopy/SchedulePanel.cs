/*
 * Edits one scheduled copy job in a Windows Forms panel. LoadSchedule binds a ScheduledCopyJob
 * into the controls while a busy flag is held, and user edits are turned back into a new
 * ScheduledCopyJob for subscribers added through AddScheduleChanged. Every send goes through
 * ChangeSchedule, which reads all controls, then FireScheduleChangedEvent, which stays silent
 * while busy so changes made by code do not echo back. Checkbox, list and type changes are sent at
 * once. Time-picker edits are only timestamped and are sent later, on Leave or through
 * CheckPendingEdit.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using App.Binding;
using App.Tree;
using Localization;

namespace BitCopy
{
    public class SchedulePanel : UserControl
    {
        /// <summary>
        /// Set while controls are changed by code. FireScheduleChangedEvent, TimeValueChanged,
        /// RepeatIntervalChanged and ScheduleTypeChanged check it, so those changes send no
        /// schedule and mark no pending edit.
        /// </summary>
        private BusyFlag miBusyFlag = new BusyFlag();

        /// <summary>
        /// Lower bound for the repeat interval picker. RepeatIntervalChanged raises any smaller
        /// user value to this.
        /// </summary>
        private TimeSpan miMinExecutionInterval = TimeSpan.FromMinutes(5);

        //time of user changes that were not yet passed on
        private DateTime miLastUserChanges = DateTime.MaxValue;

        /// <summary>
        /// Set by LoadSchedule to the bound job's trigger, or to null when no usable job is bound.
        /// </summary>
        private ScheduleTrigger miScheduleTrigger;

        /// <summary>
        /// Subscribers added by AddScheduleChanged; invoked only from FireScheduleChangedEvent.
        /// </summary>
        private EventHandler<ScheduleEventArgs> miScheduleChangedEvent;

        private System.ComponentModel.IContainer components;
        private CheckBox chkEnabled;
        private GroupBox grpSchedule;
        private Label lblAt;
        private TimePicker tpDailyTime;
        private CheckedListBox clbMonthly;
        private ComboBox cboScheduleType;
        private CheckedListBox clbWeekly;
        private CheckBox chkVerifyTargetContents;
        private CheckBox chkVerifyTarget;
        private CopyModeControl copyMode;
        private Panel pnlDaysAndTime;
        private CheckBox chkDailyInterval;
        private TimePicker tpDailyIntervalBeginTime;
        private TimePicker tpDailyIntervalEndTime;
        private Label lblDailyIntervalEnd;
        private Label lblDailyIntervalBegin;
        private Panel pnlSingleshot;
        private Label lblSingleshoot;
        private Label lblSingleshootDate;
        private DateTimePicker dtpSingleshootDate;
        private CheckBox chkIgnoreRuntime;
        private Label lblScheduleConfigurationErrors;
        private AllItemsCheckBox chkAllItems;

        /// <summary>
        /// Text of the surrounding group box, so a caller can relabel the panel.
        /// </summary>
        public string Title {
            get { return grpSchedule.Text; }
            set { grpSchedule.Text = value; }
        }

        private const int D_WEEK_SPACING = 0;
        private const int D_MONTH_SPACING_H = 1;
        private const int D_MONTH_SPACING_V = 2;
        private const int D_CHECKALLITEMS_LEFT = 3;
        /// <summary>
        /// Age in seconds after which CheckPendingEdit sends an unsent time-picker edit.
        /// </summary>
        private const int D_PENDING_EDIT_DELAY_SECONDS = 10;

        /// <summary>
        /// Setting the index runs ScheduleTypeChanged, which shows the monthly list and sends a
        /// schedule; no subscriber can exist yet during construction, so that send reaches nobody.
        /// </summary>
        public SchedulePanel()
        {
            InitializeComponent();
            InitializeAllItemsCheckBox();

            cboScheduleType.SelectedIndex = 2; // monthly selected
            copyMode.ModeChanged += new EventHandler<CopyModeControl.ModeEventArgs>(CopyModeChanged);
        }

        /// <summary>
        /// Returns weekly for index 1 and monthly for index 2. Daily (0) and single-shot (3) have
        /// no day list, so it returns null for them.
        /// </summary>
        private CheckedListBox SelectedDayList() {
            int iSelectedScheduleMode = cboScheduleType.SelectedIndex;
            CheckedListBox clb = null;
            if (iSelectedScheduleMode==1) {
                clb = clbWeekly; 
            } else if (iSelectedScheduleMode==2) {
                clb = clbMonthly;
            }
            return clb;
        }

        /// <summary>
        /// The two count callbacks and the set-all callback all work on whichever list
        /// SelectedDayList returns, so the all-items checkbox follows the current schedule type.
        /// </summary>
        private void InitializeAllItemsCheckBox()
        {
            AllItemsCheckBox allItems = chkAllItems;
            allItems.GetItemCount = new AllItemsCheckBox.ItemCountProvider(CheckAllItemCount);
            allItems.GetCheckedCount = new AllItemsCheckBox.CheckedCountProvider(CheckAllCheckedCount);
            allItems.SetAllChecked = new AllItemsCheckBox.RefreshHandler(CheckAll);
            allItems.Text = StringTable.GetString334();
            allItems.RefreshState(false);
        }

        /// <summary>
        /// Copy-mode changes are sent at once as a full schedule rebuilt from the controls.
        /// </summary>
        private void CopyModeChanged(object sender, CopyModeControl.ModeEventArgs e)
        {
            ScheduleConfigChanged();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// clbWeekly and clbMonthly share one position and are switched by visibility. The time
        /// pickers only record edits through TimeValueChanged or RepeatIntervalChanged, and
        /// tpDailyTime and tpDailyIntervalEndTime also send on Leave. chkDailyInterval goes through
        /// DailyIntervalCheckChanged, and the other checkboxes call ScheduleConfigChanged directly.
        /// </summary>
        private void InitializeComponent()
        {
            chkEnabled = new System.Windows.Forms.CheckBox();
            grpSchedule = new System.Windows.Forms.GroupBox();
            chkAllItems = new AllItemsCheckBox();
            pnlSingleshot = new System.Windows.Forms.Panel();
            lblSingleshoot = new System.Windows.Forms.Label();
            lblSingleshootDate = new System.Windows.Forms.Label();
            dtpSingleshootDate = new System.Windows.Forms.DateTimePicker();
            chkIgnoreRuntime = new System.Windows.Forms.CheckBox();
            pnlDaysAndTime = new System.Windows.Forms.Panel();
            chkDailyInterval = new System.Windows.Forms.CheckBox();
            tpDailyIntervalBeginTime = new TimePicker();
            tpDailyIntervalEndTime = new TimePicker();
            lblDailyIntervalEnd = new System.Windows.Forms.Label();
            lblDailyIntervalBegin = new System.Windows.Forms.Label();
            copyMode = new CopyModeControl();
            chkVerifyTarget = new System.Windows.Forms.CheckBox();
            chkVerifyTargetContents = new System.Windows.Forms.CheckBox();
            clbMonthly = new System.Windows.Forms.CheckedListBox();
            cboScheduleType = new System.Windows.Forms.ComboBox();
            lblAt = new System.Windows.Forms.Label();
            tpDailyTime = new TimePicker();
            clbWeekly = new System.Windows.Forms.CheckedListBox();
            lblScheduleConfigurationErrors = new System.Windows.Forms.Label();
            grpSchedule.SuspendLayout();
            pnlSingleshot.SuspendLayout();
            pnlDaysAndTime.SuspendLayout();
            SuspendLayout();
            // 
            // chkEnabled
            // 
            chkEnabled.AutoSize = true;

            chkEnabled.Location = new System.Drawing.Point(18, 19);
            chkEnabled.Name = "chkEnabled";
            chkEnabled.Size = new System.Drawing.Size(65, 17);
            chkEnabled.TabIndex = 0;
            chkEnabled.Text = StringTable.ItemEnabled();
            chkEnabled.UseVisualStyleBackColor = true;
            chkEnabled.CheckedChanged += ScheduleConfigChanged;
            // 
            // grpSchedule
            // 
            grpSchedule.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            grpSchedule.Controls.Add(chkAllItems);
            grpSchedule.Controls.Add(pnlSingleshot);
            grpSchedule.Controls.Add(chkIgnoreRuntime);
            grpSchedule.Controls.Add(pnlDaysAndTime);
            grpSchedule.Controls.Add(copyMode);
            grpSchedule.Controls.Add(chkVerifyTarget);
            grpSchedule.Controls.Add(chkVerifyTargetContents);
            grpSchedule.Controls.Add(clbMonthly);
            grpSchedule.Controls.Add(cboScheduleType);
            grpSchedule.Controls.Add(lblAt);
            grpSchedule.Controls.Add(chkEnabled);
            grpSchedule.Controls.Add(tpDailyTime);
            grpSchedule.Controls.Add(clbWeekly);
            grpSchedule.Controls.Add(lblScheduleConfigurationErrors);
            grpSchedule.Dock = System.Windows.Forms.DockStyle.Fill;
            grpSchedule.Location = new System.Drawing.Point(0, 0);
            grpSchedule.Name = "grpSchedule";
            grpSchedule.Size = new System.Drawing.Size(464, 163);
            grpSchedule.TabIndex = 0;
            grpSchedule.TabStop = false;
            grpSchedule.Text = StringTable.DefaultScheduleTitle();
            // 
            // chkAllItems
            // 
            chkAllItems.AutoSize = true;
            chkAllItems.Location = new System.Drawing.Point(257, 19);
            chkAllItems.Name = "chkAllItems";
            chkAllItems.Size = new System.Drawing.Size(62, 17);
            chkAllItems.TabIndex = 11;
            chkAllItems.Text = StringTable.AllItems();
            chkAllItems.ThreeState = true;
            chkAllItems.UseVisualStyleBackColor = true;
            // 
            // pnlSingleshot
            // 
            pnlSingleshot.Controls.Add(lblSingleshoot);
            pnlSingleshot.Controls.Add(lblSingleshootDate);
            pnlSingleshot.Controls.Add(dtpSingleshootDate);
            pnlSingleshot.Location = new System.Drawing.Point(217, 85);
            pnlSingleshot.Name = "pnlSingleshot";
            pnlSingleshot.Size = new System.Drawing.Size(145, 29);
            pnlSingleshot.TabIndex = 8;
            // 
            // lblSingleshoot
            // 
            lblSingleshoot.AutoSize = true;
            lblSingleshoot.Location = new System.Drawing.Point(115, 7);
            lblSingleshoot.Name = "lblSingleshoot";
            lblSingleshoot.Size = new System.Drawing.Size(26, 13);
            lblSingleshoot.TabIndex = 2;
            lblSingleshoot.Text = StringTable.ScheduleOnce();
            // 
            // lblSingleshootDate
            // 
            lblSingleshootDate.AutoSize = true;
            lblSingleshootDate.Location = new System.Drawing.Point(5, 7);
            lblSingleshootDate.Name = "lblSingleshootDate";
            lblSingleshootDate.Size = new System.Drawing.Size(19, 13);
            lblSingleshootDate.TabIndex = 0;
            lblSingleshootDate.Text = StringTable.ScheduleOn();
            // 
            // dtpSingleshootDate
            // 
            dtpSingleshootDate.CustomFormat = StringTable.ShortDateFormat();

            dtpSingleshootDate.Format = DateTimePickerFormat.Custom;
            dtpSingleshootDate.Location = new System.Drawing.Point(30, 4);
            dtpSingleshootDate.Name = "dtpSingleshootDate";
            dtpSingleshootDate.Size = new System.Drawing.Size(79, 20);
            dtpSingleshootDate.TabIndex = 1;
            dtpSingleshootDate.ValueChanged += SingleShootDateChanged;
            // 
            // chkIgnoreRuntime
            // 
            chkIgnoreRuntime.AutoSize = true;
            chkIgnoreRuntime.Location = new System.Drawing.Point(86, 42);
            chkIgnoreRuntime.Name = "chkIgnoreRuntime";
            chkIgnoreRuntime.Size = new System.Drawing.Size(131, 17);
            chkIgnoreRuntime.TabIndex = 2;
            chkIgnoreRuntime.Text = StringTable.IgnoreRuntime();
            chkIgnoreRuntime.UseVisualStyleBackColor = true;
            chkIgnoreRuntime.CheckedChanged += ScheduleConfigChanged;
            // 
            // pnlDaysAndTime
            // 
            pnlDaysAndTime.Controls.Add(chkDailyInterval);
            pnlDaysAndTime.Controls.Add(tpDailyIntervalBeginTime);
            pnlDaysAndTime.Controls.Add(tpDailyIntervalEndTime);
            pnlDaysAndTime.Controls.Add(lblDailyIntervalEnd);
            pnlDaysAndTime.Controls.Add(lblDailyIntervalBegin);
            pnlDaysAndTime.Location = new System.Drawing.Point(17, 114);
            pnlDaysAndTime.Name = "pnlDaysAndTime";
            pnlDaysAndTime.Size = new System.Drawing.Size(227, 48);
            pnlDaysAndTime.TabIndex = 9;
            // 
            // chkDailyInterval
            // 
            chkDailyInterval.AutoSize = true;
            chkDailyInterval.Location = new System.Drawing.Point(13, 3);
            chkDailyInterval.Name = "chkDailyInterval";
            chkDailyInterval.Size = new System.Drawing.Size(113, 17);
            chkDailyInterval.TabIndex = 0;
            chkDailyInterval.Text = StringTable.ScheduleDailyActive();
            chkDailyInterval.UseVisualStyleBackColor = true;
            chkDailyInterval.CheckedChanged += DailyIntervalCheckChanged;
            // 
            // tpDailyIntervalBeginTime
            // 
            tpDailyIntervalBeginTime.CustomFormat = StringTable.LongTimeFormat();

            tpDailyIntervalBeginTime.Format = DateTimePickerFormat.Custom;
            tpDailyIntervalBeginTime.Location = new System.Drawing.Point(159, 23);
            //tpDailyIntervalBeginTime.MaxValue = TimeSpan.Parse(StringTable.MaximumTimespan());
            //tpDailyIntervalBeginTime.MinValue = TimeSpan.Parse(StringTable.MinimumTimespan());
            tpDailyIntervalBeginTime.Name = "tpDailyIntervalBeginTime";
            tpDailyIntervalBeginTime.ShowUpDown = true;
            tpDailyIntervalBeginTime.Size = new System.Drawing.Size(58, 20);
            tpDailyIntervalBeginTime.TabIndex = 4;
            tpDailyIntervalBeginTime.Value = new DateTime(2018, 11, 2, 23, 59, 0, 0);
            tpDailyIntervalBeginTime.ValueChanged += TimeValueChanged;
            // 
            // tpDailyIntervalEndTime
            // 
            tpDailyIntervalEndTime.CustomFormat = StringTable.LongTimeFormat();

            tpDailyIntervalEndTime.Format = DateTimePickerFormat.Custom;
            tpDailyIntervalEndTime.Location = new System.Drawing.Point(34, 23);
            //tpDailyIntervalEndTime.MaxValue = TimeSpan.Parse(StringTable.MaximumTimespan());
            //tpDailyIntervalEndTime.MinValue = TimeSpan.Parse(StringTable.MinimumTimespan());
            tpDailyIntervalEndTime.Name = "tpDailyIntervalEndTime";
            tpDailyIntervalEndTime.ShowUpDown = true;
            tpDailyIntervalEndTime.Size = new System.Drawing.Size(58, 20);
            tpDailyIntervalEndTime.TabIndex = 1;
            tpDailyIntervalEndTime.Value = new DateTime(2023, 2, 10, 0, 0, 0, 0);
            tpDailyIntervalEndTime.ValueChanged += RepeatIntervalChanged;
            tpDailyIntervalEndTime.Leave += TimeEditLeave;
            // 
            // lblDailyIntervalEnd
            // 
            lblDailyIntervalEnd.AutoSize = true;
            lblDailyIntervalEnd.Location = new System.Drawing.Point(132, 27);
            lblDailyIntervalEnd.Name = "lblDailyIntervalEnd";
            lblDailyIntervalEnd.Size = new System.Drawing.Size(26, 13);
            lblDailyIntervalEnd.TabIndex = 3;
            lblDailyIntervalEnd.Text = StringTable.ScheduleDailyIntervalTo();
            // 
            // lblDailyIntervalBegin
            // 
            lblDailyIntervalBegin.AutoSize = true;
            lblDailyIntervalBegin.Location = new System.Drawing.Point(93, 27);
            lblDailyIntervalBegin.Name = "lblDailyIntervalBegin";
            lblDailyIntervalBegin.Size = new System.Drawing.Size(38, 13);
            lblDailyIntervalBegin.TabIndex = 2;
            lblDailyIntervalBegin.Text = StringTable.ScheduleDailyIntervalBetween();
            // 
            // copyMode
            // 
            copyMode.CopyMode = CopySet.CopyMode.CopyNewer;
            copyMode.Location = new System.Drawing.Point(22, 63);
            copyMode.Name = "copyMode";
            copyMode.Size = new System.Drawing.Size(146, 22);
            copyMode.TabIndex = 3;
            // 
            // chkVerifyTarget
            // 
            chkVerifyTarget.AutoSize = true;
            chkVerifyTarget.Location = new System.Drawing.Point(174, 65);
            chkVerifyTarget.Name = "chkVerifyTarget";
            chkVerifyTarget.Size = new System.Drawing.Size(52, 17);
            chkVerifyTarget.TabIndex = 4;
            chkVerifyTarget.Text = StringTable.ItemAutoverify();
            chkVerifyTarget.UseVisualStyleBackColor = true;
            chkVerifyTarget.CheckedChanged += ScheduleConfigChanged;
            // 
            // chkVerifyTargetContents
            // 
            chkVerifyTargetContents.AutoSize = true;
            chkVerifyTargetContents.Location = new System.Drawing.Point(86, 19);
            chkVerifyTargetContents.Name = "chkVerifyTargetContents";
            chkVerifyTargetContents.Size = new System.Drawing.Size(159, 17);
            chkVerifyTargetContents.TabIndex = 1;
            chkVerifyTargetContents.Text = StringTable.ItemShowTargetStatisticsBeforeCopyLong();
            chkVerifyTargetContents.UseVisualStyleBackColor = true;
            chkVerifyTargetContents.CheckedChanged += ScheduleConfigChanged;
            // 
            // clbMonthly
            // 
            clbMonthly.CheckOnClick = true;
            clbMonthly.ColumnWidth = 40;
            clbMonthly.IntegralHeight = false;

            // ReSharper disable once CoVariantArrayConversion
            clbMonthly.Items.AddRange(new object[] { StringTable.ScheduleDaysCustom1(), StringTable.ScheduleDaysCustom2(), StringTable.ScheduleDaysCustom3(), StringTable.ScheduleDaysCustom4(), StringTable.ScheduleDaysCustom5(), StringTable.ScheduleDaysCustom6(), StringTable.ScheduleDaysCustom7(), StringTable.ScheduleDaysCustom8(), StringTable.ScheduleDaysCustom9(), StringTable.ScheduleDaysCustom10(), StringTable.ScheduleDaysCustom11(), StringTable.ScheduleDaysCustom12(), StringTable.ScheduleDaysCustom13(), StringTable.ScheduleDaysCustom14(), StringTable.ScheduleDaysCustom15(), StringTable.ScheduleDaysCustom16(), StringTable.ScheduleDaysCustom17(), StringTable.ScheduleDaysCustom18(), StringTable.ScheduleDaysCustom19(), StringTable.ScheduleDaysCustom20(), StringTable.ScheduleDaysCustom21(), StringTable.ScheduleDaysCustom22(), StringTable.ScheduleDaysCustom23(), StringTable.ScheduleDaysCustom24(), StringTable.ScheduleDaysCustom25(), StringTable.ScheduleDaysCustom26(), StringTable.ScheduleDaysCustom27(), StringTable.ScheduleDaysCustom28(), StringTable.ScheduleDaysCustom29(), StringTable.ScheduleDaysCustom30(), StringTable.ScheduleDaysCustom31() });
            clbMonthly.Location = new System.Drawing.Point(254, 42);
            clbMonthly.MultiColumn = true;
            clbMonthly.Name = "clbMonthly";
            clbMonthly.Size = new System.Drawing.Size(206, 119);
            clbMonthly.TabIndex = 12;
            clbMonthly.ItemCheck += MonthDays_ItemCheck;
            // 
            // cboScheduleType
            // 
            cboScheduleType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cboScheduleType.FormattingEnabled = true;

            // ReSharper disable once CoVariantArrayConversion
            cboScheduleType.Items.AddRange(new object[] { StringTable.Daily(), StringTable.Weekly(), StringTable.Monthly(), StringTable.ScheduleSingleshoot() });
            cboScheduleType.Location = new System.Drawing.Point(137, 90);
            cboScheduleType.Name = "cboScheduleType";
            cboScheduleType.Size = new System.Drawing.Size(74, 21);
            cboScheduleType.TabIndex = 7;
            cboScheduleType.SelectedIndexChanged += ScheduleTypeChanged;
            // 
            // lblAt
            // 
            lblAt.AutoSize = true;
            lblAt.Location = new System.Drawing.Point(23, 94);
            lblAt.Name = "lblAt";
            lblAt.Size = new System.Drawing.Size(41, 13);
            lblAt.TabIndex = 5;
            lblAt.Text = StringTable.ScheduleAt();
            // 
            // tpDailyTime
            // 
            tpDailyTime.CustomFormat = StringTable.LongTimeFormat();

            tpDailyTime.Format = DateTimePickerFormat.Custom;
            tpDailyTime.Location = new System.Drawing.Point(71, 90);
            //tpDailyTime.MaxValue = TimeSpan.Parse(StringTable.MaximumTimespan());
            //tpDailyTime.MinValue = TimeSpan.Parse(StringTable.MinimumTimespan());
            tpDailyTime.Name = "tpDailyTime";
            tpDailyTime.ShowUpDown = true;
            tpDailyTime.Size = new System.Drawing.Size(58, 20);
            tpDailyTime.TabIndex = 6;
            tpDailyTime.Value = new DateTime(2023, 2, 2, 0, 0, 0, 0);
            tpDailyTime.ValueChanged += TimeValueChanged;
            tpDailyTime.Leave += TimeEditLeave;
            // 
            // clbWeekly
            // 
            clbWeekly.CheckOnClick = true;
            clbWeekly.FormattingEnabled = true;

            // ReSharper disable once CoVariantArrayConversion
            clbWeekly.Items.AddRange(new object[] { StringTable.Monday(), StringTable.Tuesday(), StringTable.Wednesday(), StringTable.Thursday(), StringTable.Friday(), StringTable.Saturday(), StringTable.Sunday() });
            clbWeekly.Location = new System.Drawing.Point(254, 42);
            clbWeekly.Name = "clbWeekly";
            clbWeekly.Size = new System.Drawing.Size(96, 109);
            clbWeekly.TabIndex = 13;
            clbWeekly.ItemCheck += WeekDays_ItemCheck;
            // 
            // lblScheduleConfigurationErrors
            // 
            lblScheduleConfigurationErrors.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            lblScheduleConfigurationErrors.AutoSize = true;
            lblScheduleConfigurationErrors.Location = new System.Drawing.Point(3, 132);
            lblScheduleConfigurationErrors.Name = "lblScheduleConfigurationErrors";
            lblScheduleConfigurationErrors.Size = new System.Drawing.Size(323, 13);
            lblScheduleConfigurationErrors.TabIndex = 10;
            lblScheduleConfigurationErrors.Text = StringTable.DailyInvalidTimeConfig();
            // 
            // ScheduleEditControl
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(grpSchedule);
            Name = "ScheduleEditControl";
            Size = new System.Drawing.Size(464, 163);
            grpSchedule.ResumeLayout(false);
            grpSchedule.PerformLayout();
            pnlSingleshot.ResumeLayout(false);
            pnlSingleshot.PerformLayout();
            pnlDaysAndTime.ResumeLayout(false);
            pnlDaysAndTime.PerformLayout();
            ResumeLayout(false);

        }


#pragma warning disable IDE0060 // Unused parameter

        /// <summary>
        /// ItemCheck fires before the item's state changes. The new day set is therefore built from
        /// the other items' current state, plus e.NewValue for the item being changed, with index i
        /// meaning day i + 1. Example: days 1 and 15 are checked and index 2 is being checked,
        /// which yields 1, 3, 15.
        /// </summary>
        private void MonthDays_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            var monthly = new MonthlyTrigger();
            monthly.DaysOfMonth.Clear();

            for (var i=0; i< clbMonthly.Items.Count; i++)
            {
                if ((i != e.Index) && clbMonthly.GetItemChecked(i))
                {
                    monthly.DaysOfMonth.Add(i+1);
                }else if ((i == e.Index) && (e.NewValue == CheckState.Checked))
                {
                    monthly.DaysOfMonth.Add(i + 1);
                }
            }
            // Queued so the all-items state is recomputed after the list has applied the pending
            // change.
            BeginInvoke(new MethodInvoker(CheckAllCheckboxUpdate));
            // The trigger is passed in directly because SelectedTrigger would still read the old
            // check state.
            ChangeSchedule(monthly);

        }
        /// <summary>
        /// Same pre-change handling as MonthDays_ItemCheck. The list shows Monday first, so index i is
        /// DayOfWeek (i + 1) % 7, where 0 is Sunday.
        /// </summary>
        private void WeekDays_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            var weekly = new WeeklyTrigger();
            weekly.DaysOfWeek.Clear();

            for (var i = 0; i < clbWeekly.Items.Count; i++)
            {
                if ((i != e.Index) && clbWeekly.GetItemChecked(i))
                {
                    // Example: index 0 gives (0 + 1) % 7 = 1, Monday; index 6 gives 7 % 7 = 0,
                    // Sunday.
                    weekly.DaysOfWeek.Add((DayOfWeek)((i + 1) % 7));
                }
                else if ((i == e.Index) && (e.NewValue == CheckState.Checked))
                {
                    weekly.DaysOfWeek.Add((DayOfWeek)((i + 1) % 7));
                }
            }
            // Deferred for the same reason as in MonthDays_ItemCheck.
            BeginInvoke(new MethodInvoker(SetCheckAllCheckboxState));

            ChangeSchedule(weekly);
        }
        private void SetCheckAllCheckboxState()
        {
            chkAllItems.RefreshState(false);
        }
#pragma warning restore IDE0060 // Unused parameter

        #region checkedListBox helper functions
        /// <summary>
        /// Only the date is kept in the trigger; the time of day travels separately as the job's
        /// start time from tpDailyTime.
        /// </summary>
        private void SingleShootDateChanged(object sender, EventArgs e)
        {
            var single = new OneTimeTrigger();
            single.OneTimeDate = dtpSingleshootDate.Value.Date;
            ChangeSchedule(single);
        }

        /// <summary>
        /// Both counts are zero for daily and single-shot, where SelectedDayList returns null.
        /// </summary>
        private int CheckAllItemCount()
        {
            var clb = SelectedDayList();
            if (clb == null)
            {
                return 0;
            }

            return clb.Items.Count;
        }
        private int CheckAllCheckedCount()
        {
            var clb = SelectedDayList();
            if (clb == null)
            {
                return 0;
            }

            return clb.CheckedItems.Count;
        }

        /// <summary>
        /// Called by the all-items checkbox. The busy flag keeps each per-item ItemCheck from
        /// sending a schedule. One ScheduleConfigChanged after the flag is cleared sends the final
        /// day set through SelectedTrigger.
        /// </summary>
        private void CheckAll(bool state)
        {
            miBusyFlag.SetBusy(true);

            var clb = SelectedDayList();
            if (clb != null)
            {
                ListHelper.SetAllChecked(clb, state);
            }

            miBusyFlag.SetBusy(false);
            ScheduleConfigChanged();
        }

        /// <summary>
        /// Queued with BeginInvoke from MonthDays_ItemCheck and LoadSchedule, so the state is
        /// computed after pending check changes are applied.
        /// </summary>
        private void CheckAllCheckboxUpdate()
        {
            chkAllItems.RefreshState(false);
        }



        /// <summary>
        /// Maps each DayOfWeek value to its list index (Monday first), the reverse of the mapping
        /// WeekDays_ItemCheck uses.
        /// </summary>
        private void CheckDaysOfWeek(List<DayOfWeek> days)
        {
            foreach (DayOfWeek day in Enum.GetValues(typeof(DayOfWeek)))
            {
                // Every row is set, so days missing from the list end up unchecked. Sunday (0)
                // goes to (0 + 6) % 7 = 6, the last row; Monday (1) goes to 0.
                clbWeekly.SetItemChecked(((int)day + 6) % 7, days.Contains(day));
            }
        }

        /// <summary>
        /// Row i is checked exactly when i + 1 is in the list, and all other rows are unchecked.
        /// Numbers outside 1..31 have no row and are ignored.
        /// </summary>
        private void CheckDaysOfMonth(List<int> weeks)
        {
            for (var i=0; i<clbMonthly.Items.Count; i++)
            {
                clbMonthly.SetItemCheckState(i, weeks.Contains(i+1) ? CheckState.Checked : CheckState.Unchecked);
            }
        }
        #endregion

        /// <summary>
        /// Reads tpDailyIntervalBeginTime. ChangeSchedule stores this value as RepeatUntil, and
        /// LoadSchedule fills the picker back from RepeatUntil.
        /// </summary>
        private TimeSpan GetRepeatUntil()
        {
            return tpDailyIntervalBeginTime.CurrentTime;
        }

        /// <summary>
        /// Reads tpDailyIntervalEndTime, which is stored as RepeatInterval and raised to at least
        /// miMinExecutionInterval by RepeatIntervalChanged.
        /// </summary>
        private TimeSpan GetRepeatInterval()
        {
            return tpDailyIntervalEndTime.CurrentTime;
        }

        /// <summary>
        /// Time of day from tpDailyTime, used as the start time of every job ChangeSchedule builds.
        /// </summary>
        private TimeSpan GetExecutionTime()
        {
            return tpDailyTime.CurrentTime;
        }

        /// <summary>
        /// Binds a job into the controls without sending anything. The busy flag is held for the
        /// whole method, and the pending-edit marker is cleared so an earlier picker edit is not
        /// sent over the loaded values. A null job, or one without Frequency, disables and clears
        /// the controls. enableCopyItemList goes only to copyMode.SetManualModes.
        /// </summary>
        internal void LoadSchedule(ScheduledCopyJob schedule, bool enableCopyItemList)
        {
            miLastUserChanges = DateTime.MaxValue; //invalidate for changes by method

            miBusyFlag.SetBusy(true); //we are not interested in gui changes when binding values in this method
            copyMode.SetManualModes(enableCopyItemList);
            if (schedule != null && schedule.Frequency != null)
            {
                miScheduleTrigger = schedule.Frequency;
                chkEnabled.Enabled = true;
                chkEnabled.Checked = schedule.Enabled;

                chkVerifyTarget.Enabled = true;
                chkVerifyTarget.Checked = schedule.Verify;

                // chkVerifyTargetContents carries WakeToRun and chkIgnoreRuntime carries AskToRun;
                // ChangeSchedule writes them back the same way.
                chkVerifyTargetContents.Enabled = true;
                chkVerifyTargetContents.Checked = schedule.WakeToRun;

                chkIgnoreRuntime.Enabled = true;
                chkIgnoreRuntime.Checked = schedule.AskToRun;

                copyMode.SetModeEnabled(true);
                copyMode.CopyMode = schedule.CopyMode;

                tpDailyTime.Enabled = true;
                tpDailyTime.CurrentTime = schedule.StartTime;

                // Repeat settings are shown only for recurring triggers, and only then are the
                // repeat pickers and checkbox loaded from the job.
                pnlDaysAndTime.Visible = schedule.Frequency.IsRecurring();

                pnlSingleshot.Visible = schedule.Frequency is OneTimeTrigger;

                if (pnlDaysAndTime.Visible)
                {
                    tpDailyIntervalEndTime.CurrentTime = schedule.RepeatInterval;
                    tpDailyIntervalBeginTime.CurrentTime = schedule.RepeatUntil;

                    chkDailyInterval.Enabled = true;
                    chkDailyInterval.Checked = schedule.RepeatEnabled;
                }

                cboScheduleType.Enabled = clbWeekly.Enabled = clbMonthly.Enabled = true;
                lblScheduleConfigurationErrors.Text = string.Empty;

                // While busy, setting the index skips ScheduleTypeChanged's body, so the Show
                // methods are called here. They clear the list first, and the stored days are then
                // checked.
                if (schedule.Frequency is WeeklyTrigger weekly)
                {
                    cboScheduleType.SelectedIndex = 1;
                    ShowWeekly();
                    CheckDaysOfWeek(weekly.DaysOfWeek);
                }
                else if (schedule.Frequency is MonthlyTrigger monthly)
                {
                    cboScheduleType.SelectedIndex = 2;
                    ShowMonthly();
                    CheckDaysOfMonth(monthly.DaysOfMonth);
                }
                else if (schedule.Frequency is OneTimeTrigger single)
                {
                    cboScheduleType.SelectedIndex = 3;
                    dtpSingleshootDate.Value = single.OneTimeDate;
                    // A single-shot run time already in the past is reported in the error label
                    // but is still loaded.
                    if (TimeHelper.IsInThePast(single.RunTime))
                    {
                        lblScheduleConfigurationErrors.Text = StringTable.SingleShootInThePast() + TimeHelper.FormatForDisplay(single.RunTime) + StringTable.GetString158();
                    }
                    ShowSingleshot();
                }
                else if (schedule.Frequency is DailyTrigger)
                {
                    // Daily calls ShowSingleshot only to hide both day lists and the all-items
                    // checkbox.
                    cboScheduleType.SelectedIndex = 0;
                    ShowSingleshot();
                }
                // Deferred so the all-items checkbox reflects the day lists after the check
                // changes above have settled.
                BeginInvoke(new MethodInvoker(CheckAllCheckboxUpdate));
            }
            else
            {
                // With no usable job, every control is cleared and disabled and the type resets to
                // daily. The day lists, the all-items checkbox and the single-shot panel are
                // hidden.
                miScheduleTrigger = null;
                chkEnabled.Enabled = false;
                chkEnabled.Checked = false;


                chkVerifyTargetContents.Enabled = false;
                chkVerifyTargetContents.Checked = false;

                copyMode.CopyMode = CopySet.CopyMode.None;
                copyMode.SetModeEnabled(false);

                chkVerifyTarget.Enabled = false;
                chkVerifyTarget.Checked = false;

                tpDailyTime.CurrentTime = tpDailyTime.MinValue;
                tpDailyTime.Enabled = false;

                chkIgnoreRuntime.Enabled = false;

                chkDailyInterval.Enabled = false;
                chkDailyInterval.Checked = false;

                tpDailyIntervalEndTime.CurrentTime = TimeSpan.Zero;
                tpDailyIntervalEndTime.Enabled = false;
                tpDailyIntervalBeginTime.CurrentTime = TimeSpan.Zero;
                tpDailyIntervalBeginTime.Enabled = false;

                lblScheduleConfigurationErrors.Text = string.Empty;
                cboScheduleType.SelectedIndex = 0;
                cboScheduleType.Enabled = clbMonthly.Enabled = clbWeekly.Enabled = false;
                clbWeekly.Visible = false;
                clbMonthly.Visible = false;
                chkAllItems.Visible = false;
                pnlSingleshot.Visible = false;
            }
            // Runs for both branches, so the repeat pickers end up enabled only if
            // chkDailyInterval was loaded as checked.
            SetTimeControlStates();
            miBusyFlag.SetBusy(false);
        }

        /// <summary>
        /// The repeat pickers are editable only while chkDailyInterval is checked.
        /// </summary>
        private void SetTimeControlStates()
        {
            tpDailyIntervalEndTime.Enabled = tpDailyIntervalBeginTime.Enabled = chkDailyInterval.Checked;
        }

        /// <summary>
        /// Sends a pending picker edit when focus leaves the picker. With no pending edit
        /// (MaxValue), nothing is sent.
        /// </summary>
        private void TimeEditLeave(object sender, EventArgs e)
        {
            if (miLastUserChanges < DateTime.MaxValue)
            {
                ScheduleConfigChanged();
            }
        }

        private void ScheduleConfigChanged(object sender, EventArgs e)
        {
            ScheduleConfigChanged();
        }

        /// <summary>
        /// Only records when the user edited the time instead of sending it, so stepping through
        /// values does not send one schedule per step. TimeEditLeave or CheckPendingEdit sends it
        /// later.
        /// </summary>
        private void TimeValueChanged(object sender,EventArgs e)
        {
            if (!miBusyFlag.IsBusy())
            {
                miLastUserChanges = DateTime.Now;
            }
        }

        /// <summary>
        /// Same deferral as TimeValueChanged, plus a lower bound. Example: with the 5-minute
        /// minimum, an interval of 00:02 is set to 00:05.
        /// </summary>
        private void RepeatIntervalChanged(object sender, EventArgs e)
        {
            if (!miBusyFlag.IsBusy())
            {
                miLastUserChanges = DateTime.Now;
                //any change to end time that would disable repetition => set to minimum repetition
                if (GetRepeatInterval()<miMinExecutionInterval)
                {
                    tpDailyIntervalEndTime.CurrentTime = miMinExecutionInterval;
                }
            }
        }

        /// <summary>
        /// Updates which repeat pickers are enabled, then sends the schedule at once.
        /// </summary>
        private void DailyIntervalCheckChanged(object sender, EventArgs e)
        {
            SetTimeControlStates();
            ScheduleConfigChanged();
        }

        /// <summary>
        /// Acts only on user changes; index changes made while busy, as in LoadSchedule, are
        /// skipped. The flag is held while lists are cleared and values reset, so their handlers
        /// send nothing. One ScheduleConfigChanged then sends the result.
        /// </summary>
        private void ScheduleTypeChanged(object sender, EventArgs e)
        {
            if (!miBusyFlag.IsBusy())
            {
                miBusyFlag.SetBusy(true); // no events which change the job as the job changes indirectly
                switch (cboScheduleType.SelectedIndex)
                {
                    // Daily hides the day lists through ShowSingleshot and keeps the repeat panel.
                    case 0: //daily
                        ShowSingleshot();
                        pnlSingleshot.Visible = false;
                        pnlDaysAndTime.Visible = true;
                        break;
                    case 1: //weekly
                        ShowWeekly();
                        pnlSingleshot.Visible = false;
                        pnlDaysAndTime.Visible = true;
                        break;
                    case 2: //monthly
                        ShowMonthly();
                        pnlSingleshot.Visible = false;
                        pnlDaysAndTime.Visible = true;
                        break;
                    // Single-shot turns repetition off and defaults to one hour from now, split
                    // into a date and a time. Example: at 23:30 the date moves to the next day and
                    // the time becomes 00:30.
                    case 3: //singleshot
                        ShowSingleshot(); 
                        chkDailyInterval.Checked =false;
                        var dt = DateTime.Now.AddHours(1);
                        dtpSingleshootDate.Value = dt.Date;
                        tpDailyTime.CurrentTime = dt.TimeOfDay;

                        pnlSingleshot.Visible = true;
                        pnlDaysAndTime.Visible = false;
                        break;
                }
                // The refresh and the send come after the flag is cleared, so they see the new
                // list and are not suppressed.
                miBusyFlag.SetBusy(false);
                chkAllItems.RefreshState(false);
                SetTimeControlStates();
                ScheduleConfigChanged();
            }
        }


        /// <summary>
        /// Switching to a list clears all of its checks, so a type change starts with no days
        /// selected.
        /// </summary>
        private void ShowWeekly()
        {
            ListHelper.SetAllChecked(clbWeekly, false);
            clbWeekly.Visible = true;
            clbMonthly.Visible = false;
            chkAllItems.Visible = true;
        }

        private void ShowMonthly()
        {
            ListHelper.SetAllChecked(clbMonthly, false);
            clbWeekly.Visible = false;
            clbMonthly.Visible = true;
            chkAllItems.Visible = true;
        }

        /// <summary>
        /// Hides both day lists and the all-items checkbox; callers set the panels themselves.
        /// </summary>
        private void ShowSingleshot()
        {
            clbWeekly.Visible = false;
            clbMonthly.Visible = false;
            chkAllItems.Visible = false;
        }

        /// <summary>
        /// Builds a fresh trigger from the current controls, using the same index-to-day mappings
        /// as the ItemCheck handlers. An index outside 0..3 yields null.
        /// </summary>
        private ScheduleTrigger SelectedTrigger
        {
            get
            {
                ScheduleTrigger trigger = null;
                switch (cboScheduleType.SelectedIndex)
                {
                    case 0: //daily
                        trigger = new DailyTrigger();
                        break;
                    case 1: //weekly
                        var weekly = new WeeklyTrigger();
                        trigger = weekly;
                        weekly.DaysOfWeek.Clear();
                        for (var i = 0; i < clbWeekly.Items.Count; i++)
                        {
                            if (clbWeekly.GetItemChecked(i))
                            {
                                weekly.DaysOfWeek.Add((DayOfWeek)((i + 1) % 7));
                            }
                        }
                        break;
                    case 2: //monthly
                        var monthly = new MonthlyTrigger();
                        trigger = monthly;
                        monthly.DaysOfMonth.Clear();
                        for (var i = 0; i < clbMonthly.Items.Count; i++)
                        {
                            if (clbMonthly.GetItemChecked(i))
                            {
                                monthly.DaysOfMonth.Add(i + 1);
                            }
                        }
                        break;
                    case 3: //singleshot
                        trigger = new OneTimeTrigger { OneTimeDate = dtpSingleshootDate.Value.Date };
                        break;
                }
                return trigger;
            }
        }

        /// <summary>
        /// Subscribers receive each schedule built by ChangeSchedule, unless it was built while the
        /// busy flag was set.
        /// </summary>
        internal void AddScheduleChanged(EventHandler<ScheduleEventArgs> yEvent) {
            miScheduleChangedEvent += yEvent;
        }
        internal void RemoveScheduleChanged(EventHandler<ScheduleEventArgs> yEvent) {
            miScheduleChangedEvent -= yEvent;
        }

        private void FireScheduleChangedEvent(ScheduleEventArgs yEventArgs)
        {
            // Cleared even when busy, because the schedule being sent or suppressed was built from
            // the current picker values.
            miLastUserChanges = DateTime.MaxValue;
            if (!miBusyFlag.IsBusy())
            {
                miScheduleChangedEvent?.Invoke(this, yEventArgs);
            }
        }

        /// <summary>
        /// Builds a complete job from every control plus the given trigger, so each event carries
        /// the whole configuration rather than only the changed field.
        /// </summary>
        private void ChangeSchedule(ScheduleTrigger yScheduleTrigger)
        {
            var newSchedule = new ScheduledCopyJob(GetExecutionTime())
            {
                RepeatEnabled = chkDailyInterval.Checked,
                RepeatInterval = GetRepeatInterval(),
                RepeatUntil = GetRepeatUntil(),
                Frequency = yScheduleTrigger,
                Enabled = chkEnabled.Checked,
                WakeToRun = chkVerifyTargetContents.Checked,
                AskToRun = chkIgnoreRuntime.Checked,
                CopyMode = copyMode.CopyMode,
                Verify = chkVerifyTarget.Checked
            };
            FireScheduleChangedEvent(new ScheduleEventArgs(newSchedule));
        }

        /// <summary>
        /// Used whenever the change is not itself a day check, so the trigger can be read from the
        /// committed list state.
        /// </summary>
        private void ScheduleConfigChanged()
        {
            ChangeSchedule(SelectedTrigger);
        }

        /// <summary>
        /// When called, sends a picker edit once it is older than D_PENDING_EDIT_DELAY_SECONDS. An
        /// edit at time t is sent by the first call after t + 10 s. Sending resets the marker to
        /// MaxValue, so each edit is sent once.
        /// </summary>
        internal void CheckPendingEdit()
        {
            if (miLastUserChanges<DateTime.MaxValue && miLastUserChanges.AddSeconds(D_PENDING_EDIT_DELAY_SECONDS)<DateTime.Now)
            {
                ScheduleConfigChanged();
            }
        }
    }
}
