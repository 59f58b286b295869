using System;
using System.Windows.Forms;
using Localization;
using Support;
using App.Binding;

namespace BitCopy
{
    public partial class EditNetworkShareDialog : LimitSizingForm
    {
        public EditNetworkShareDialog()
        {
            InitializeComponent();
        }

        private void EditNetworkShareDialog_Load( object sender, EventArgs e )
        {
            Text = StringTable.EditNetworkShareDialog() + ((ToolItem)item).ItemName;

            //
            // Initialize values
            //
            useSpecificOutgoingCredentialsCheckBox.Checked = ((NetworkShare)item).UseHostCredential;
            credentialControl.SelectedCredential = ((NetworkShare)item).BrowseCredential;
            credentialControl.ResourceName = ((NetworkShare)item).HostName;
            overflowControl.Text = ((NetworkShare)item).HostName;
            limitTotalConcurrentThreadsCheckBox.Checked = ((NetworkShare)item).LimitStreamToggle;
            // NumericUpDown throws ArgumentOutOfRangeException if the stored count is outside the
            // designer range of 1 to 999.
            limitTotalConcurrentThreadsUpDown.Value = ((NetworkShare)item).TotalMaxStreamCount;
            limitItemConcurrentThreadsUpDown.Checked = ((NetworkShare)item).CooldownLog;

            // Checking this radio raises browseRadio_CheckedChanged before the name is filled in.
            // The next line must come after it so the item name, not a stale value, ends up in the
            // box.
            specificNameRadioButton.Checked = true;
            specificNameTextBox.Text = ((ToolItem)item).ItemName;
            browseSpecificNameRadioButton.Text = StringTable.TargetHostBrowse() + ((NetworkShare)item).HostName;

            informationLabel.Text += StringTable.CreationDateLabel() + TimeHelper.AgeString( ((ToolItem)item).CreationDate );

            UpdateToolTip();

            enableThreadControls();
        }

        internal void UpdateToolTip()
        {
            toolTip.Active = CopyScheduler.Config.validateSettings;
        }

        private void enableThreadControls()
        {
            specificNameTextBox.Enabled = specificNameRadioButton.Checked;
            // The count box and the access-log checkbox are both enabled only while the
            // concurrency checkbox is checked.
            limitTotalConcurrentThreadsUpDown.Enabled = limitItemConcurrentThreadsUpDown.Enabled = limitTotalConcurrentThreadsCheckBox.Checked;
        }

        private void okButton_Click( object sender, EventArgs e )
        {
            // All checks run before any field is assigned, so a rejected edit leaves the item
            // unchanged.
            if (CopyScheduler.IsWorkingOn( (CopyItem)item ))
            {
                showMessage( StringTable.NetworkShareCopyingEditError1() + ((NetworkShare)item).QualifiedItemName + StringTable.NetworkShareCopyingEditError2(), null, MessageBoxIcon.Error );
                return;
            }

            if (TextHelper.IsInvalidName( specificNameTextBox.Text ))
            {
                showMessage( StringTable.DirectoryEditInvalidNameError(), null, MessageBoxIcon.Error );
                return;
            }

            // The name is validated untrimmed here, but the trimmed text is what gets saved.
            if (!CopyScheduler.CopyRegistry.isValidNetworkShareName( (CopyItem)item, specificNameTextBox.Text ))
            {
                showMessage( StringTable.NetworkShareNameInvalidEditError1() + specificNameTextBox.Text.Trim() + StringTable.NetworkShareNameInvalidEditError2(), specificNameTextBox, MessageBoxIcon.Error );
                return;
            }
            
            ((ToolItem)item).ItemName = specificNameTextBox.Text.Trim();

            ((NetworkShare)item).UseHostCredential = useSpecificOutgoingCredentialsCheckBox.Checked;
            ((NetworkShare)item).BrowseCredential = credentialControl.SelectedCredential;
            ((NetworkShare)item).LimitStreamToggle = limitTotalConcurrentThreadsCheckBox.Checked;
            ((NetworkShare)item).TotalMaxStreamCount = (int)limitTotalConcurrentThreadsUpDown.Value;
            ((NetworkShare)item).CooldownLog = limitItemConcurrentThreadsUpDown.Checked;

            // This is called only after every field is written, so the published status reflects
            // the complete edit.
            CopyScheduler.PublishStatus();
        }

        private void browseRadio_CheckedChanged( object sender, EventArgs e )
        {
            if (browseSpecificNameRadioButton.Checked)
            {
                // This overwrites whatever name was typed. Switching back to the other radio does
                // not restore it.
                specificNameTextBox.Text = ((NetworkShare)item).HostName;
            }

            enableThreadControls();
        }
        
        private void addNetworkCredentials_Click( object sender, EventArgs e )
        {
            NetworkCredentialsDialog dialog = new NetworkCredentialsDialog();
            dialog.ShowDialog( this );
            // Reloads the list after the modal dialog closes, so newly added credentials become
            // selectable.
            credentialControl.refreshCredentials();
        }
        
        private void limitTotalConcurrentThreads_CheckedChanged( object sender, EventArgs e )
        {
            enableThreadControls();
        }
    }
}
