/*
 * Copies the fields of a share item into the dialog's controls on load and writes them back when
 * OK is pressed, but only after its checks pass. Load reads `item`, so it must be assigned before
 * the dialog is shown. The radio buttons and the time-check checkbox all route through
 * `enableThreadControls`, which enables each dependent control from the current check states.
 * After a successful save, the scheduler is told to publish its status.
 */
using System;
using System.Windows.Forms;
using Localization;
using Support;
using App.Binding;

namespace BitCopy
{
    public partial class EditNetworkShareDialog : LimitSizingForm
    {
        /// <summary>The share being edited; set before the dialog is shown.</summary>
        internal Items.ShareItem item;

        public EditNetworkShareDialog()
        {
            InitializeComponent();
        }

        private void EditNetworkShareDialog_Load( object sender, EventArgs e )
        {
            Text = StringTable.EditNetworkShareDialog() + item.Name;

            //
            // Initialize values
            //
            useSpecificOutgoingCredentialsCheckBox.Checked = item.AutoConnect;
            credentialControl.SelectedCredential = item.BrowseCredential;
            credentialControl.ResourceName = item.FilePath;
            overflowControl.Text = item.FilePath;
            limitTotalConcurrentThreadsCheckBox.Checked = item.EnableTimeCheck;
            limitTotalConcurrentThreadsUpDown.Value = item.TimeDifferenceToleranceSeconds;
            limitItemConcurrentThreadsUpDown.Checked = item.PromptToIgnoreTimeDifference;

            // Checking this radio raises `browseRadio_CheckedChanged`. The browse radio is
            // unchecked, so the name box is not overwritten and the next line's value stands.
            specificNameRadioButton.Checked = true;
            specificNameTextBox.Text = item.Name;
            browseSpecificNameRadioButton.Text = StringTable.TargetHostBrowse() + item.FilePath;

            // Appends to the label's existing text instead of replacing it.
            informationLabel.Text += StringTable.CreationDateLabel() + TimeHelper.AgeString( item.CreationTime );

            UpdateToolTip();

            enableThreadControls();
        }

        internal void UpdateToolTip()
        {
            // Tooltips show only while the configuration's tray-notification setting is on.
            toolTip.Active = CopyScheduler.Config.ShowTrayNotifications;
        }

        private void enableThreadControls()
        {
            specificNameTextBox.Enabled = specificNameRadioButton.Checked;
            // The tolerance up-down and the prompt checkbox are usable only while the time-check
            // checkbox is checked.
            limitTotalConcurrentThreadsUpDown.Enabled = limitItemConcurrentThreadsUpDown.Enabled = limitTotalConcurrentThreadsCheckBox.Checked;
        }

        private void okButton_Click( object sender, EventArgs e )
        {
            // The checks run in order, and the first failure shows a message and returns before
            // any field of `item` is written.
            if (CopyScheduler.IsWorkingOn( item ))
            {
                ShowMessage( StringTable.NetworkShareCopyingEditError1() + item.DisplayName() + StringTable.NetworkShareCopyingEditError2(), null, MessageBoxIcon.Error );
                return;
            }

            if (TextHelper.IsInvalidName( specificNameTextBox.Text ))
            {
                ShowMessage( StringTable.DirectoryEditInvalidNameError(), null, MessageBoxIcon.Error );
                return;
            }

            // Validation sees the untrimmed text, while the stored name on the next line is
            // trimmed.
            if (!CopyScheduler.CopyRegistry.ValidateName( (CopyItem)item, specificNameTextBox.Text ))
            {
                ShowMessage( StringTable.NetworkShareNameInvalidEditError1() + specificNameTextBox.Text.Trim() + StringTable.NetworkShareNameInvalidEditError2(), specificNameTextBox, MessageBoxIcon.Error );
                return;
            }
            
            item.Name = specificNameTextBox.Text.Trim();

            item.AutoConnect = useSpecificOutgoingCredentialsCheckBox.Checked;
            item.BrowseCredential = credentialControl.SelectedCredential;
            item.EnableTimeCheck = limitTotalConcurrentThreadsCheckBox.Checked;
            // The up-down is limited to 1–999 whole numbers, so the cast keeps that value.
            item.TimeDifferenceToleranceSeconds = (int)limitTotalConcurrentThreadsUpDown.Value;
            item.PromptToIgnoreTimeDifference = limitItemConcurrentThreadsUpDown.Checked;

            CopyScheduler.PublishStatus();
        }

        private void browseRadio_CheckedChanged( object sender, EventArgs e )
        {
            if (browseSpecificNameRadioButton.Checked)
            {
                // Choosing the browse option puts the share's path in the name box. That box is
                // then disabled, and OK saves the path as the name.
                specificNameTextBox.Text = item.FilePath;
            }

            enableThreadControls();
        }
        
        private void addNetworkCredentials_Click( object sender, EventArgs e )
        {
            NetworkCredentialsDialog dialog = new NetworkCredentialsDialog();
            dialog.ShowDialog( this );
            // Reloads the list so a credential added in the child dialog can be selected.
            credentialControl.refreshCredentials();
        }
        
        private void limitTotalConcurrentThreads_CheckedChanged( object sender, EventArgs e )
        {
            enableThreadControls();
        }
    }
}
