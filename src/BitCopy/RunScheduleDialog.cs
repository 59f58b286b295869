using System;
using System.Windows.Forms;
using App.Binding;
using Localization;
using Support;

namespace BitCopy
{
	public partial class RunScheduleDialog : LimitSizingForm
	{
		public RunScheduleDialog()
		{
			this.InitializeComponent();
		}

		protected override CreateParams CreateParams
		{
			get
			{
				CreateParams createParams = base.CreateParams;
				// Adds the Win32 class style CS_NOCLOSE (0x200), which disables the window's Close
				// command so the dialog is normally dismissed through OK.
				createParams.ClassStyle |= 512;
				return createParams;
			}
		}

		internal TimeSpan SelectedDelay
		{
			get
			{
				if (this.askLaterRadio.Checked)
				{
					return this.askLaterPicker.CurrentTime;
				}
				if (this.runLaterRadio.Checked)
				{
					return this.runLaterPicker.CurrentTime;
				}
				return TimeSpan.MaxValue;
			}
		}

		internal RunScheduleDialog.RunOption SelectedRunOption
		{
			get
			{
				if (this.runNowRadio.Checked)
				{
					return RunScheduleDialog.RunOption.RunNow;
				}
				if (this.dontRunRadio.Checked)
				{
					return RunScheduleDialog.RunOption.DontRun;
				}
				if (this.askLaterRadio.Checked)
				{
					return RunScheduleDialog.RunOption.AskLater;
				}
				if (this.runLaterRadio.Checked)
				{
					return RunScheduleDialog.RunOption.RunLater;
				}
				return RunScheduleDialog.RunOption.None;
			}
		}

		private void RunScheduleDialog_Load(object sender, EventArgs e)
		{
			this.runNowRadio.Checked = true;
			if (this.CurrentJob != null)
			{
				this.jobLabel.Text = this.CurrentJob.GetFullPath();
				this.jobLabel.Visible = true;
			}
			// scheduledAt defaults to MaxValue, so the missed notice stays empty unless a past
			// time was set.
			if (this.scheduledAt < DateTime.Now)
			{
				this.missedLabel.Text = StringTable.Text1568() + TimeHelper.FormatForDisplay(this.scheduledAt) + StringTable.GetString158();
			}
			else
			{
				this.missedLabel.Text = string.Empty;
			}
			// The busy flag stops Picker_ValueChanged from clamping while both pickers are loaded
			// with the saved delay.
			this.updating.SetBusy(true);
			TimePicker timePicker = this.runLaterPicker;
			TimeSpan delay;
			this.askLaterPicker.CurrentTime = delay = TimeSpan.FromSeconds(CopyScheduler.Config.ScheduleAskToRunDelay);
			timePicker.CurrentTime = delay;
			this.updating.SetBusy(false);
			this.UpdatePickers();
		}

		private void Radio_CheckedChanged(object sender, EventArgs e)
		{
			this.UpdatePickers();
		}

		private void UpdatePickers()
		{
			this.askLaterPicker.Enabled = this.askLaterRadio.Checked;
			this.runLaterPicker.Enabled = this.runLaterRadio.Checked;
		}

		private void OkButton_Click(object sender, EventArgs e)
		{
			TimeSpan timeSpan = this.SelectedDelay;
			// Only a chosen delay of at least one minute and under one day is saved as the next
			// default. MaxValue means neither delay option is checked.
			if (timeSpan != TimeSpan.MaxValue && timeSpan < TimeSpan.FromDays(1.0) && this.SelectedDelay >= TimeSpan.FromMinutes(1.0))
			{
				CopyScheduler.Config.ScheduleAskToRunDelay = (int)timeSpan.TotalSeconds;
			}
		}

		private void Picker_ValueChanged(object sender, EventArgs e)
		{
			TimePicker timePicker = sender as TimePicker;
			// Raises a delay below one minute back to one minute, but not while the pickers are
			// being loaded.
			if (timePicker != null && !this.updating.IsBusy() && this.SelectedDelay < this.minimumDelay)
			{
				timePicker.CurrentTime = this.minimumDelay;
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		internal ReminderNode CurrentJob;

		internal DateTime scheduledAt = DateTime.MaxValue;

		private TimeSpan minimumDelay = new TimeSpan(0, 1, 0);

		private BusyFlag updating = new BusyFlag();

		public enum RunOption
		{
			None,
			RunNow,
			DontRun,
			AskLater,
			RunLater
		}
	}
}
