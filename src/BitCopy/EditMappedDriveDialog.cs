/*
 * Edits one mapped drive's settings. Load copies the drive's values into the controls and calls
 * SetControlStates. The CheckedChanged handlers call SetControlStates again so that enabled states
 * follow the checkboxes and radio buttons. cmdOK_Click checks the drive and the proposed letter,
 * then writes the values back and publishes status. MappedDriveSettings must be assigned before
 * the dialog is shown, because Load reads it at once. The network-path group applies only to UNC
 * paths; for any other drive it is hidden and the form height is locked to a shorter value.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using App.Binding;
using Localization;
using Support;

namespace BitCopy {
	/// <summary>Dialog that allows users to modify existing mapped drive information.</summary>
	public partial class EditMappedDriveDialog : LimitSizingForm {
		/// <summary>
		/// Owns the tool tip; disposed in Dispose.
		/// </summary>
		private IContainer components;

		private GroupBox grpNetworkPath;
		private Label lblPathHint;
		private Label lblDescription;
		private CheckBox chkReconnectAtLogon;
		private Label lblLastError;
		private BetterNumericUpDown nudReconnectAttempts;
		private CheckBox chkRetryFailedReconnect;
		private Label lblLogonDrive;
		private Label lblDriveLetter;
		private Label lblDescriptionText;
		private CheckBox chkHideDrive;
		private GroupBox grpMappedDrive;
		private RadioButton optAutomaticDriveLetter;
		private RadioButton optCustomDriveLetter;
		private TextBox txtDriveLetter;
		private Button cmdOK;
		private Button cmdCancel;
		private ToolTip toolTip;

		/// <summary>The drive being edited; set before the dialog is shown.</summary>
		internal Items.DriveItem MappedDriveSettings;


		/// <summary>Initialises a new instance of the EditMappedDriveDialog class.</summary>
		public EditMappedDriveDialog() {
			InitializeComponent();
		}

		/// <summary>Handles the form's Load event.</summary>
		/// <param name="sender">The object that triggered the event.</param>
		/// <param name="e">An EventArgs object that contains the event data.</param>
		private void EditMappedDriveDialog_Load(object sender, EventArgs e) {
			// The title is a localized prefix followed by the drive letter text.
			this.Text = StringTable.md49() + MappedDriveSettings.DriveLetterText();
			chkHideDrive.Checked = MappedDriveSettings.Hide;
			lblDriveLetter.Text = MappedDriveSettings.DisplayPath();

			// Checked only when the time check is on and the path is UNC, so a non-UNC drive
			// always loads unchecked.
			chkRetryFailedReconnect.Checked = MappedDriveSettings.EnableTimeCheck && MappedDriveSettings.IsUncPath();
			nudReconnectAttempts.Value = MappedDriveSettings.TimeDifferenceToleranceSeconds;
			chkReconnectAtLogon.Checked = MappedDriveSettings.PromptToIgnoreTimeDifference;

			// The designer leaves this option unchecked, so this raises
			// DriveLetterType_CheckedChanged before the text box is filled on the next line.
			optAutomaticDriveLetter.Checked = true;
			txtDriveLetter.Text = MappedDriveSettings.DriveLetterText();

			optCustomDriveLetter.Text = StringTable.md50() + MappedDriveSettings.DisplayPath();
			// Appends to the designer text, so the label keeps its designer prefix followed by the
			// error description.
			lblLogonDrive.Text += StringTable.md51() + TimeHelper.WindowsErrorCodeString(MappedDriveSettings.LastError);

			UpdateToolTipState();
			// Runs after every checkbox has been loaded, so enabled states match the loaded
			// values.
			SetControlStates();

			if (!MappedDriveSettings.IsUncPath()) {
				// Hide the network path options if not applicable.
				grpNetworkPath.Visible = false;
				// Shrinks the height by the gap between the two group tops; with the designer
				// values 181 - 41 = 140, a height of 332 becomes 192.
				int newMinSize = this.Height - (grpMappedDrive.Top - grpNetworkPath.Top);
				this.MinimumSize = new Size(this.MinimumSize.Width, newMinSize);
				// Making the minimum and maximum equal fixes the height while still allowing
				// horizontal resizing.
				this.MaximumSize = new Size(this.MaximumSize.Width, newMinSize);
				CenterToParent();
			}
		}

		/// <summary>Updates the tool tip state according to the settings.</summary>
		internal void UpdateToolTipState() {
			toolTip.Active = CopyScheduler.Config.ShowTrayNotifications;
		}

		/// <summary>Sets the states of the dialog's controls so that only controls which should be enabled are.</summary>
		private void SetControlStates() {
			txtDriveLetter.Enabled = optAutomaticDriveLetter.Checked;
			// Set states of the network path options if applicable.
			bool visible = MappedDriveSettings.IsUncPath();
			grpNetworkPath.Enabled = visible;
			if (visible) {
				// Chained assignment: the count and the logon checkbox are enabled exactly when
				// retry is checked.
				nudReconnectAttempts.Enabled = chkReconnectAtLogon.Enabled = chkRetryFailedReconnect.Checked;
			}
		}

		/// <summary>Handles the cmdOK click event.</summary>
		/// <param name="sender">The object that triggered the event.</param>
		/// <param name="e">An EventArgs object that contains the event data.</param>
		private void cmdOK_Click(object sender, EventArgs e) {
			// Edits are refused while the scheduler is working on this drive.
			if (CopyScheduler.IsWorkingOn(MappedDriveSettings)) {
				ShowMessage(StringTable.md56() + MappedDriveSettings.DisplayName() + StringTable.md57(), null, MessageBoxIcon.Error);
				return;
			} else if (!CopyScheduler.CopyRegistry.StoreAsProposedDriveLetter(MappedDriveSettings, txtDriveLetter.Text)) {
				ShowMessage(StringTable.md58() + txtDriveLetter.Text.Trim() + StringTable.md59(), txtDriveLetter, MessageBoxIcon.Error);
				return;
			}

			// Keeps only the first character of the trimmed text, uppercased with the invariant
			// culture; " z: " becomes 'Z'.
			MappedDriveSettings.DriveLetter = char.ToUpperInvariant(txtDriveLetter.Text.Trim()[0]);
			MappedDriveSettings.Hide = chkHideDrive.Checked;
			// Reconnect settings are written back only for UNC paths, so other drives keep their
			// stored values.
			if (MappedDriveSettings.IsUncPath()) {
				MappedDriveSettings.EnableTimeCheck = chkRetryFailedReconnect.Checked;
				MappedDriveSettings.TimeDifferenceToleranceSeconds = (int)nudReconnectAttempts.Value;
				MappedDriveSettings.PromptToIgnoreTimeDifference = chkReconnectAtLogon.Checked;
			}
			// Publishes only after every field has been assigned.
			CopyScheduler.PublishStatus();
		}

		/// <summary>Handles the optAutomaticDriveLetter and optCustomDriveLetter CheckedChanged event.</summary>
		/// <param name="sender">The object that triggered the event.</param>
		/// <param name="e">An EventArgs object that contains the event data.</param>
		private void DriveLetterType_CheckedChanged(object sender, EventArgs e) {
			if (optCustomDriveLetter.Checked) {
				// Choosing the custom option replaces the text box contents with the drive's
				// display path.
				txtDriveLetter.Text = MappedDriveSettings.DisplayPath();
			}
			SetControlStates();
		}

		/// <summary>Handles the chkRetryFailedReconnect CheckedChanged event.</summary>
		/// <param name="sender">The object that triggered the event.</param>
		/// <param name="e">An EventArgs object that contains the event data.</param>
		private void chkRetryFailedReconnect_CheckedChanged(object sender, EventArgs e) {
			SetControlStates();
		}

		/// <summary>Clean up any resources being used.</summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing) {
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			components = new Container();
			ComponentResourceManager resources = new ComponentResourceManager(typeof(EditMappedDriveDialog));
			toolTip = new ToolTip(components);
			chkReconnectAtLogon = new CheckBox();
			chkRetryFailedReconnect = new CheckBox();
			chkHideDrive = new CheckBox();
			optCustomDriveLetter = new RadioButton();
			nudReconnectAttempts = new BetterNumericUpDown();
			cmdOK = new Button();
			cmdCancel = new Button();
			grpNetworkPath = new GroupBox();
			lblPathHint = new Label();
			lblLastError = new Label();
			lblDescription = new Label();
			lblLogonDrive = new Label();
			lblDescriptionText = new Label();
			lblDriveLetter = new Label();
			grpMappedDrive = new GroupBox();
			optAutomaticDriveLetter = new RadioButton();
			txtDriveLetter = new TextBox();
			((ISupportInitialize)(nudReconnectAttempts)).BeginInit();
			grpNetworkPath.SuspendLayout();
			grpMappedDrive.SuspendLayout();
			SuspendLayout();
			// chkReconnectAtLogon
			chkReconnectAtLogon.AutoSize = true;
			chkReconnectAtLogon.Location = new Point(25, 86);
			chkReconnectAtLogon.Name = "chkReconnectAtLogon";
			chkReconnectAtLogon.Size = new Size(103, 17);
			chkReconnectAtLogon.TabIndex = 4;
			chkReconnectAtLogon.Text = "Reconnect every";
			toolTip.SetToolTip(chkReconnectAtLogon, "Drive is always mapped - can't be unmapped from GUI");
			chkReconnectAtLogon.UseVisualStyleBackColor = true;
			// chkRetryFailedReconnect
			chkRetryFailedReconnect.AutoSize = true;
			chkRetryFailedReconnect.Location = new Point(9, -1);
			chkRetryFailedReconnect.Name = "chkRetryFailedReconnect";
			chkRetryFailedReconnect.Size = new Size(114, 17);
			chkRetryFailedReconnect.TabIndex = 0;
			chkRetryFailedReconnect.Text = "Retry failed drive";
			toolTip.SetToolTip(chkRetryFailedReconnect, "Drive is always mapped - can't be unmapped from GUI");
			chkRetryFailedReconnect.UseVisualStyleBackColor = true;
			chkRetryFailedReconnect.CheckedChanged += new EventHandler(chkRetryFailedReconnect_CheckedChanged);
			// chkHideDrive
			chkHideDrive.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			chkHideDrive.AutoSize = true;
			chkHideDrive.Checked = true;
			chkHideDrive.CheckState = CheckState.Checked;
			chkHideDrive.Location = new Point(389, 13);
			chkHideDrive.Name = "chkHideDrive";
			chkHideDrive.Size = new Size(103, 17);
			chkHideDrive.TabIndex = 2;
			chkHideDrive.Text = "Hide from Explorer";
			toolTip.SetToolTip(chkHideDrive, "Makes the drive visible or invisible to Windows Explorer");
			chkHideDrive.UseVisualStyleBackColor = true;
			// optCustomDriveLetter
			optCustomDriveLetter.AutoSize = true;
			optCustomDriveLetter.Location = new Point(31, 19);
			optCustomDriveLetter.Name = "optCustomDriveLetter";
			optCustomDriveLetter.Size = new Size(107, 17);
			optCustomDriveLetter.TabIndex = 0;
			optCustomDriveLetter.TabStop = true;
			optCustomDriveLetter.Text = "Custom letter:";
			toolTip.SetToolTip(optCustomDriveLetter, "Specify a custom letter for this drive");
			optCustomDriveLetter.UseVisualStyleBackColor = true;
			optCustomDriveLetter.CheckedChanged += new EventHandler(DriveLetterType_CheckedChanged);
			// nudReconnectAttempts
			nudReconnectAttempts.Location = new Point(44, 49);
			nudReconnectAttempts.Maximum = new decimal(new Int32[] { 999, 0, 0, 0 });
			nudReconnectAttempts.Minimum = new decimal(new Int32[] { 1, 0, 0, 0 });
			nudReconnectAttempts.Name = "nudReconnectAttempts";
			nudReconnectAttempts.Size = new Size(44, 20);
			nudReconnectAttempts.TabIndex = 2;
			nudReconnectAttempts.TextAlign = HorizontalAlignment.Right;
			toolTip.SetToolTip(nudReconnectAttempts, "Maximum number of times the icon will attempt to re-establish the mapping; 1 retry per 30-second keep-alive tick");
			nudReconnectAttempts.Value = new decimal(new Int32[] { 999, 0, 0, 0 });
			// cmdOK
			cmdOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			cmdOK.DialogResult = DialogResult.OK;
			cmdOK.Location = new Point(417, 197);
			cmdOK.Name = "cmdOK";
			cmdOK.Size = new Size(75, 23);
			cmdOK.TabIndex = 6;
			cmdOK.Text = "OK";
			cmdOK.UseVisualStyleBackColor = true;
			cmdOK.Click += new EventHandler(cmdOK_Click);
			// cmdCancel
			cmdCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			cmdCancel.DialogResult = DialogResult.Cancel;
			cmdCancel.Location = new Point(417, 226);
			cmdCancel.Name = "cmdCancel";
			cmdCancel.Size = new Size(75, 23);
			cmdCancel.TabIndex = 7;
			cmdCancel.Text = "Cancel";
			cmdCancel.UseVisualStyleBackColor = true;
			// grpNetworkPath
			grpNetworkPath.Controls.Add(lblPathHint);
			grpNetworkPath.Controls.Add(lblLastError);
			grpNetworkPath.Controls.Add(chkReconnectAtLogon);
			grpNetworkPath.Controls.Add(lblDescription);
			grpNetworkPath.Controls.Add(nudReconnectAttempts);
			grpNetworkPath.Controls.Add(chkRetryFailedReconnect);
			grpNetworkPath.Location = new Point(21, 41);
			grpNetworkPath.Name = "grpNetworkPath";
			grpNetworkPath.Size = new Size(477, 124);
			grpNetworkPath.TabIndex = 3;
			grpNetworkPath.TabStop = false;
			// lblPathHint
			lblPathHint.AutoSize = true;
			lblPathHint.Location = new Point(94, 51);
			lblPathHint.Name = "lblPathHint";
			lblPathHint.Size = new Size(47, 13);
			lblPathHint.TabIndex = 3;
			lblPathHint.Text = "attempt(s)";
			// lblLastError
			lblLastError.BackColor = SystemColors.Info;
			lblLastError.BorderStyle = BorderStyle.FixedSingle;
			lblLastError.Location = new Point(158, 13);
			lblLastError.Name = "lblLastError";
			lblLastError.Padding = new System.Windows.Forms.Padding(4);
			lblLastError.Size = new Size(311, 104);
			lblLastError.TabIndex = 5;
			lblLastError.Text = resources.GetString("lblLastError.Text");
			lblLastError.TextAlign = ContentAlignment.MiddleLeft;
			// lblDescription
			lblDescription.AutoSize = true;
			lblDescription.Location = new Point(22, 31);
			lblDescription.Name = "lblDescription";
			lblDescription.Size = new Size(130, 13);
			lblDescription.TabIndex = 1;
			lblDescription.Text = "(description information)";
			// lblLogonDrive
			lblLogonDrive.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			lblLogonDrive.AutoSize = true;
			lblLogonDrive.Location = new Point(27, 272);
			lblLogonDrive.Name = "lblLogonDrive";
			lblLogonDrive.Size = new Size(95, 13);
			lblLogonDrive.TabIndex = 5;
			lblLogonDrive.Text = "Always connect as ";
			// lblDriveLetter
			lblDriveLetter.AutoSize = true;
			lblDriveLetter.Location = new Point(99, 15);
			lblDriveLetter.Name = "lblDriveLetter";
			lblDriveLetter.Size = new Size(108, 13);
			lblDriveLetter.TabIndex = 1;
			lblDriveLetter.Text = "z:  ( description of drive )";
			lblDriveLetter.TextAlign = ContentAlignment.MiddleLeft;
			// lblDescriptionText
			lblDescriptionText.AutoSize = true;
			lblDescriptionText.Location = new Point(18, 15);
			lblDescriptionText.Name = "lblDescriptionText";
			lblDescriptionText.Size = new Size(75, 13);
			lblDescriptionText.TabIndex = 0;
			lblDescriptionText.Text = "Keep the drive";
			// grpMappedDrive
			grpMappedDrive.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			grpMappedDrive.Controls.Add(optCustomDriveLetter);
			grpMappedDrive.Controls.Add(optAutomaticDriveLetter);
			grpMappedDrive.Controls.Add(txtDriveLetter);
			grpMappedDrive.Location = new Point(18, 181);
			grpMappedDrive.Name = "grpMappedDrive";
			grpMappedDrive.Size = new Size(393, 80);
			grpMappedDrive.TabIndex = 4;
			grpMappedDrive.TabStop = false;
			grpMappedDrive.Text = "Drive letter";
			// optAutomaticDriveLetter
			optAutomaticDriveLetter.AutoSize = true;
			optAutomaticDriveLetter.Location = new Point(32, 45);
			optAutomaticDriveLetter.Name = "optAutomaticDriveLetter";
			optAutomaticDriveLetter.Size = new Size(14, 13);
			optAutomaticDriveLetter.TabIndex = 1;
			optAutomaticDriveLetter.TabStop = true;
			optAutomaticDriveLetter.UseVisualStyleBackColor = true;
			optAutomaticDriveLetter.CheckedChanged += new EventHandler(DriveLetterType_CheckedChanged);
			// txtDriveLetter
			txtDriveLetter.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			txtDriveLetter.Location = new Point(52, 42);
			txtDriveLetter.Name = "txtDriveLetter";
			txtDriveLetter.Size = new Size(325, 20);
			txtDriveLetter.TabIndex = 2;
			// EditMappedDriveDialog
			AcceptButton = cmdOK;
			AutoScaleDimensions = new SizeF(6F, 13F);
			AutoScaleMode = AutoScaleMode.Font;
			CancelButton = cmdCancel;
			ClientSize = new Size(504, 293);
			Controls.Add(grpNetworkPath);
			Controls.Add(lblLogonDrive);
			Controls.Add(lblDriveLetter);
			Controls.Add(lblDescriptionText);
			Controls.Add(chkHideDrive);
			Controls.Add(grpMappedDrive);
			Controls.Add(cmdOK);
			Controls.Add(cmdCancel);
			MaximizeBox = false;
			MaximumSize = new Size(800, 332);
			MinimizeBox = false;
			MinimumSize = new Size(520, 332);
			Name = "EditMappedDriveDialog";
			StartPosition = FormStartPosition.CenterParent;
			Text = "Keep drive letter with this PC";
			Load += new EventHandler(EditMappedDriveDialog_Load);
			((ISupportInitialize)(nudReconnectAttempts)).EndInit();
			grpNetworkPath.ResumeLayout(false);
			grpNetworkPath.PerformLayout();
			grpMappedDrive.ResumeLayout(false);
			grpMappedDrive.PerformLayout();
			ResumeLayout(false);
			PerformLayout();
		}
		#endregion
	}
}
