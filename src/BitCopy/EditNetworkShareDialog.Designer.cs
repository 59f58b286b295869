namespace BitCopy
{
    partial class EditNetworkShareDialog
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
	        this.components = new System.ComponentModel.Container();
	        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EditNetworkShareDialog));
	        this.browseTargetHostGroupBox = new System.Windows.Forms.GroupBox();
	        this.browseSpecificNameRadioButton = new System.Windows.Forms.RadioButton();
	        this.specificNameRadioButton = new System.Windows.Forms.RadioButton();
	        this.specificNameTextBox = new System.Windows.Forms.TextBox();
	        this.okButton = new System.Windows.Forms.Button();
	        this.cancelButton = new System.Windows.Forms.Button();
	        this.toolTip = new System.Windows.Forms.ToolTip( this.components );
	        this.addNetworkCredentialsButton = new System.Windows.Forms.Button();
	        this.credentialControl = new BitCopy.ResourceCredentialControl();
	        this.useSpecificOutgoingCredentialsCheckBox = new System.Windows.Forms.CheckBox();
	        this.limitTotalConcurrentThreadsCheckBox = new System.Windows.Forms.CheckBox();
	        this.limitTotalConcurrentThreadsUpDown = new BitCopy.BetterNumericUpDown();
	        this.limitItemConcurrentThreadsUpDown = new System.Windows.Forms.CheckBox();
	        this.overflowControl = new System.Windows.Forms.Label();
	        this.hostTextBox = new System.Windows.Forms.Label();
	        this.informationLabel = new System.Windows.Forms.Label();
	        this.threadingGroupBox = new System.Windows.Forms.GroupBox();
	        this.label3 = new System.Windows.Forms.Label();
	        this.label1 = new System.Windows.Forms.Label();
	        this.label2 = new System.Windows.Forms.Label();
	        this.browseTargetHostGroupBox.SuspendLayout();
	        ( (System.ComponentModel.ISupportInitialize)( this.limitTotalConcurrentThreadsUpDown ) ).BeginInit();
	        this.threadingGroupBox.SuspendLayout();
	        this.SuspendLayout();
	        // 
	        // browseTargetHostGroupBox
	        // 
	        this.browseTargetHostGroupBox.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left )
	                    | System.Windows.Forms.AnchorStyles.Right ) ) );
	        this.browseTargetHostGroupBox.Controls.Add( this.browseSpecificNameRadioButton );
	        this.browseTargetHostGroupBox.Controls.Add( this.specificNameRadioButton );
	        this.browseTargetHostGroupBox.Controls.Add( this.specificNameTextBox );
	        this.browseTargetHostGroupBox.Location = new System.Drawing.Point( 12, 232 );
	        this.browseTargetHostGroupBox.Name = "browseTargetHostGroupBox";
	        this.browseTargetHostGroupBox.Size = new System.Drawing.Size( 399, 80 );
	        this.browseTargetHostGroupBox.TabIndex = 6;
	        this.browseTargetHostGroupBox.TabStop = false;
	        this.browseTargetHostGroupBox.Text = "Where to look for network shares";
	        // 
	        // browseSpecificNameRadioButton
	        // 
	        this.browseSpecificNameRadioButton.AutoSize = true;
	        this.browseSpecificNameRadioButton.Location = new System.Drawing.Point( 31, 19 );
	        this.browseSpecificNameRadioButton.Name = "browseSpecificNameRadioButton";
	        this.browseSpecificNameRadioButton.Size = new System.Drawing.Size( 107, 17 );
	        this.browseSpecificNameRadioButton.TabIndex = 0;
	        this.browseSpecificNameRadioButton.TabStop = true;
	        this.browseSpecificNameRadioButton.Text = "Specific target host";
	        this.toolTip.SetToolTip( this.browseSpecificNameRadioButton, "Search within the specified host name for shared folders." );
	        this.browseSpecificNameRadioButton.UseVisualStyleBackColor = true;
	        this.browseSpecificNameRadioButton.CheckedChanged += new System.EventHandler( this.browseRadio_CheckedChanged );
	        // 
	        // specificNameRadioButton
	        // 
	        this.specificNameRadioButton.AutoSize = true;
	        this.specificNameRadioButton.Location = new System.Drawing.Point( 32, 45 );
	        this.specificNameRadioButton.Name = "specificNameRadioButton";
	        this.specificNameRadioButton.Size = new System.Drawing.Size( 14, 13 );
	        this.specificNameRadioButton.TabIndex = 1;
	        this.specificNameRadioButton.TabStop = true;
	        this.specificNameRadioButton.UseVisualStyleBackColor = true;
	        this.specificNameRadioButton.CheckedChanged += new System.EventHandler( this.browseRadio_CheckedChanged );
	        // 
	        // specificNameTextBox
	        // 
	        this.specificNameTextBox.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left )
	                    | System.Windows.Forms.AnchorStyles.Right ) ) );
	        this.specificNameTextBox.Location = new System.Drawing.Point( 52, 42 );
	        this.specificNameTextBox.Name = "specificNameTextBox";
	        this.specificNameTextBox.Size = new System.Drawing.Size( 331, 20 );
	        this.specificNameTextBox.TabIndex = 2;
	        this.toolTip.SetToolTip( this.specificNameTextBox, "The computer name for shares" );
	        // 
	        // okButton
	        // 
	        this.okButton.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right ) ) );
	        this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
	        this.okButton.Location = new System.Drawing.Point( 417, 251 );
	        this.okButton.Name = "okButton";
	        this.okButton.Size = new System.Drawing.Size( 75, 23 );
	        this.okButton.TabIndex = 8;
	        this.okButton.Text = "OK";
	        this.okButton.UseVisualStyleBackColor = true;
	        this.okButton.Click += new System.EventHandler( this.okButton_Click );
	        // 
	        // cancelButton
	        // 
	        this.cancelButton.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right ) ) );
	        this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
	        this.cancelButton.Location = new System.Drawing.Point( 417, 280 );
	        this.cancelButton.Name = "cancelButton";
	        this.cancelButton.Size = new System.Drawing.Size( 75, 23 );
	        this.cancelButton.TabIndex = 9;
	        this.cancelButton.Text = "Cancel";
	        this.cancelButton.UseVisualStyleBackColor = true;
	        // 
	        // addNetworkCredentialsButton
	        // 
	        this.addNetworkCredentialsButton.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right ) ) );
	        this.addNetworkCredentialsButton.AutoSize = true;
	        this.addNetworkCredentialsButton.Location = new System.Drawing.Point( 380, 59 );
	        this.addNetworkCredentialsButton.Name = "addNetworkCredentialsButton";
	        this.addNetworkCredentialsButton.Size = new System.Drawing.Size( 112, 23 );
	        this.addNetworkCredentialsButton.TabIndex = 4;
	        this.addNetworkCredentialsButton.Text = "Add credential...";
	        this.toolTip.SetToolTip( this.addNetworkCredentialsButton, "Add a network credential to use for accessing remote shared folders" );
	        this.addNetworkCredentialsButton.UseVisualStyleBackColor = true;
	        this.addNetworkCredentialsButton.Click += new System.EventHandler( this.addNetworkCredentials_Click );
	        // 
	        // credentialControl
	        // 
	        this.credentialControl.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left )
	                    | System.Windows.Forms.AnchorStyles.Right ) ) );
	        this.credentialControl.Location = new System.Drawing.Point( 39, 39 );
	        this.credentialControl.Name = "credentialControl";
	        this.credentialControl.Size = new System.Drawing.Size( 452, 14 );
	        this.credentialControl.TabIndex = 2;
	        this.toolTip.SetToolTip( this.credentialControl, "If the named network is a domain or doesn\'t recognize the currently running login" +
	                " credentials, select an alternate credential from this list." );
	        // 
	        // useSpecificOutgoingCredentialsCheckBox
	        // 
	        this.useSpecificOutgoingCredentialsCheckBox.AutoSize = true;
	        this.useSpecificOutgoingCredentialsCheckBox.Checked = true;
	        this.useSpecificOutgoingCredentialsCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
	        this.useSpecificOutgoingCredentialsCheckBox.Location = new System.Drawing.Point( 39, 63 );
	        this.useSpecificOutgoingCredentialsCheckBox.Name = "useSpecificOutgoingCredentialsCheckBox";
	        this.useSpecificOutgoingCredentialsCheckBox.Size = new System.Drawing.Size( 103, 17 );
	        this.useSpecificOutgoingCredentialsCheckBox.TabIndex = 3;
	        this.useSpecificOutgoingCredentialsCheckBox.Text = "Use these credentials:";
	        this.toolTip.SetToolTip( this.useSpecificOutgoingCredentialsCheckBox, "If checked, ensure that the credentials are specified when accessing remote share" +
	                "s." );
	        this.useSpecificOutgoingCredentialsCheckBox.UseVisualStyleBackColor = true;
	        // 
	        // limitTotalConcurrentThreadsCheckBox
	        // 
	        this.limitTotalConcurrentThreadsCheckBox.AutoSize = true;
	        this.limitTotalConcurrentThreadsCheckBox.Location = new System.Drawing.Point( 9, -1 );
	        this.limitTotalConcurrentThreadsCheckBox.Name = "limitTotalConcurrentThreadsCheckBox";
	        this.limitTotalConcurrentThreadsCheckBox.Size = new System.Drawing.Size( 114, 17 );
	        this.limitTotalConcurrentThreadsCheckBox.TabIndex = 0;
	        this.limitTotalConcurrentThreadsCheckBox.Text = "Limit concurrency?";
	        this.toolTip.SetToolTip( this.limitTotalConcurrentThreadsCheckBox, "If checked, uses the number in the Concurrent Thread Limit to determine how many " +
	                "threads may be running at once." );
	        this.limitTotalConcurrentThreadsCheckBox.UseVisualStyleBackColor = true;
	        this.limitTotalConcurrentThreadsCheckBox.CheckedChanged += new System.EventHandler( this.limitTotalConcurrentThreads_CheckedChanged );
	        // 
	        // limitTotalConcurrentThreadsUpDown
	        // 
	        this.limitTotalConcurrentThreadsUpDown.Location = new System.Drawing.Point( 44, 49 );
	        this.limitTotalConcurrentThreadsUpDown.Maximum = new decimal( new int[] {
            999,
            0,
            0,
            0} );
	        this.limitTotalConcurrentThreadsUpDown.Minimum = new decimal( new int[] {
            1,
            0,
            0,
            0} );
	        this.limitTotalConcurrentThreadsUpDown.Name = "limitTotalConcurrentThreadsUpDown";
	        this.limitTotalConcurrentThreadsUpDown.Size = new System.Drawing.Size( 44, 20 );
	        this.limitTotalConcurrentThreadsUpDown.TabIndex = 2;
	        this.limitTotalConcurrentThreadsUpDown.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
	        this.toolTip.SetToolTip( this.limitTotalConcurrentThreadsUpDown, "The maximum number of threads to run at once, if concurrency limiting is turned o" +
	                "n." );
	        this.limitTotalConcurrentThreadsUpDown.Value = new decimal( new int[] {
            999,
            0,
            0,
            0} );
	        // 
	        // limitItemConcurrentThreadsUpDown
	        // 
	        this.limitItemConcurrentThreadsUpDown.AutoSize = true;
	        this.limitItemConcurrentThreadsUpDown.Location = new System.Drawing.Point( 25, 86 );
	        this.limitItemConcurrentThreadsUpDown.Name = "limitItemConcurrentThreadsUpDown";
	        this.limitItemConcurrentThreadsUpDown.Size = new System.Drawing.Size( 103, 17 );
	        this.limitItemConcurrentThreadsUpDown.TabIndex = 4;
	        this.limitItemConcurrentThreadsUpDown.Text = "Limit access log?";
	        this.toolTip.SetToolTip( this.limitItemConcurrentThreadsUpDown, "If checked, access operations are not logged if they occur within the cooldown p" +
	                "eriod from the previous access." );
	        this.limitItemConcurrentThreadsUpDown.UseVisualStyleBackColor = true;
	        // 
	        // overflowControl
	        // 
	        this.overflowControl.AutoSize = true;
	        this.overflowControl.Location = new System.Drawing.Point( 97, 13 );
	        this.overflowControl.Name = "overflowControl";
	        this.overflowControl.Size = new System.Drawing.Size( 112, 13 );
	        this.overflowControl.TabIndex = 1;
	        this.overflowControl.Text = "HOSTNAME:PORTNO";
	        this.overflowControl.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
	        // 
	        // hostTextBox
	        // 
	        this.hostTextBox.AutoSize = true;
	        this.hostTextBox.Location = new System.Drawing.Point( 12, 13 );
	        this.hostTextBox.Name = "hostTextBox";
	        this.hostTextBox.Size = new System.Drawing.Size( 79, 13 );
	        this.hostTextBox.TabIndex = 0;
	        this.hostTextBox.Text = "Host and port:";
	        // 
	        // informationLabel
	        // 
	        this.informationLabel.AutoSize = true;
	        this.informationLabel.Location = new System.Drawing.Point( 21, 323 );
	        this.informationLabel.Name = "informationLabel";
	        this.informationLabel.Size = new System.Drawing.Size( 95, 13 );
	        this.informationLabel.TabIndex = 7;
	        this.informationLabel.Text = "Created 0/1/2019...";
	        // 
	        // threadingGroupBox
	        // 
	        this.threadingGroupBox.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left )
	                    | System.Windows.Forms.AnchorStyles.Right ) ) );
	        this.threadingGroupBox.Controls.Add( this.label3 );
	        this.threadingGroupBox.Controls.Add( this.label1 );
	        this.threadingGroupBox.Controls.Add( this.limitItemConcurrentThreadsUpDown );
	        this.threadingGroupBox.Controls.Add( this.label2 );
	        this.threadingGroupBox.Controls.Add( this.limitTotalConcurrentThreadsUpDown );
	        this.threadingGroupBox.Controls.Add( this.limitTotalConcurrentThreadsCheckBox );
	        this.threadingGroupBox.Location = new System.Drawing.Point( 15, 92 );
	        this.threadingGroupBox.Name = "threadingGroupBox";
	        this.threadingGroupBox.Size = new System.Drawing.Size( 477, 124 );
	        this.threadingGroupBox.TabIndex = 5;
	        this.threadingGroupBox.TabStop = false;
	        // 
	        // label3
	        // 
	        this.label3.AutoSize = true;
	        this.label3.Location = new System.Drawing.Point( 94, 51 );
	        this.label3.Name = "label3";
	        this.label3.Size = new System.Drawing.Size( 47, 13 );
	        this.label3.TabIndex = 3;
	        this.label3.Text = "threads.";
	        // 
	        // label1
	        // 
	        this.label1.BackColor = System.Drawing.SystemColors.Info;
	        this.label1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
	        this.label1.Location = new System.Drawing.Point( 158, 13 );
	        this.label1.Name = "label1";
	        this.label1.Padding = new System.Windows.Forms.Padding( 4 );
	        this.label1.Size = new System.Drawing.Size( 311, 104 );
	        this.label1.TabIndex = 5;
	        this.label1.Text = resources.GetString( "label1.Text" );
	        this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
	        // 
	        // label2
	        // 
	        this.label2.AutoSize = true;
	        this.label2.Location = new System.Drawing.Point( 22, 31 );
	        this.label2.Name = "label2";
	        this.label2.Size = new System.Drawing.Size( 130, 13 );
	        this.label2.TabIndex = 1;
	        this.label2.Text = "Limit to concurrent threads:";
	        // 
	        // EditNetworkShareDialog
	        // 
	        this.AcceptButton = this.okButton;
	        this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
	        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
	        this.CancelButton = this.cancelButton;
	        this.ClientSize = new System.Drawing.Size( 504, 345 );
	        this.Controls.Add( this.threadingGroupBox );
	        this.Controls.Add( this.informationLabel );
	        this.Controls.Add( this.hostTextBox );
	        this.Controls.Add( this.overflowControl );
	        this.Controls.Add( this.addNetworkCredentialsButton );
	        this.Controls.Add( this.credentialControl );
	        this.Controls.Add( this.useSpecificOutgoingCredentialsCheckBox );
	        this.Controls.Add( this.browseTargetHostGroupBox );
	        this.Controls.Add( this.okButton );
	        this.Controls.Add( this.cancelButton );
	        this.MaximizeBox = false;
	        this.MaximumSize = new System.Drawing.Size( 1000, 384 );
	        this.MinimizeBox = false;
	        this.MinimumSize = new System.Drawing.Size( 520, 384 );
	        this.Name = "EditNetworkShareDialog";
	        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
	        this.Text = "EditNetworkShareDialog";
	        this.Load += new System.EventHandler( this.EditNetworkShareDialog_Load );
	        this.browseTargetHostGroupBox.ResumeLayout( false );
	        this.browseTargetHostGroupBox.PerformLayout();
	        ( (System.ComponentModel.ISupportInitialize)( this.limitTotalConcurrentThreadsUpDown ) ).EndInit();
	        this.threadingGroupBox.ResumeLayout( false );
	        this.threadingGroupBox.PerformLayout();
	        this.ResumeLayout( false );
	        this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.GroupBox browseTargetHostGroupBox;
        private System.Windows.Forms.RadioButton browseSpecificNameRadioButton;
        private System.Windows.Forms.RadioButton specificNameRadioButton;
        private System.Windows.Forms.TextBox specificNameTextBox;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.Button addNetworkCredentialsButton;
        private ResourceCredentialControl credentialControl;
        private System.Windows.Forms.CheckBox useSpecificOutgoingCredentialsCheckBox;
        private System.Windows.Forms.Label overflowControl;
        private System.Windows.Forms.Label hostTextBox;
        private System.Windows.Forms.Label informationLabel;
        private System.Windows.Forms.GroupBox threadingGroupBox;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.CheckBox limitItemConcurrentThreadsUpDown;
        private BetterNumericUpDown limitTotalConcurrentThreadsUpDown;
        private System.Windows.Forms.CheckBox limitTotalConcurrentThreadsCheckBox;
    }
}
