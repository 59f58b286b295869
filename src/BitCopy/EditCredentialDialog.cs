/*
 * Edits one CopyGroup2 credential entry, or builds a new one, for CopyScheduler.CopyRegistry. The
 * caller sets isNewEntry, or sets editedCredential for an existing entry, before showing the form,
 * because OnLoad reads editedCredential to fill the text boxes and the timeout. OnOk checks the
 * typed values and writes them into editedCredential while holding a lock on the registry's
 * Credentials. It then adds a new entry to the registry and calls CopyScheduler.PublishStatus.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using BitCopy;
using Localization;
using Support;
using App.Binding;

namespace BitCopy {

public class EditCredentialDialog : LimitSizingForm {

    #region Private Data Members

    private Button buttOk;
    private Button buttCancel;
    private Label labelName;
    private Label labelRemoteAddress;
    private Label labelPsk;
    private Label labelTimeout;
    private TextBox netCredentialName;
    private TextBox netCredentialAddress;
    private TextBox netCredentialPassword;
    private Label labelSeconds;
    private BetterNumericUpDown nudTimeout;
    private ToolTip toolTip;

    /// <summary>
    /// The stored password is not put into the box; a run of this character of the same length
    /// stands for it, and OnOk treats an unchanged run as no edit.
    /// </summary>
    private const char passwordReplacementCharacter = '`';
    private System.ComponentModel.IContainer components;
    
    internal CopyGroup2 editedCredential;
    internal bool isNewEntry;
    
    /// <summary>
    /// Read once, when the dialog is constructed.
    /// </summary>
    private CopySetRegistry AppOptions = CopyScheduler.CopyRegistry;
    
    #endregion

    public EditCredentialDialog() {
        InitializeComponent();
        
        Icon = Icon.ExtractAssociatedIcon(Application.ExecutablePath);
    }

    private void OnLoad(object sender, EventArgs e) {
        if (isNewEntry) {
            editedCredential = new CopyGroup2();
        }
        
        Utilities.KeepOnScreen(this);

        Text = StringTable.fpi() + (isNewEntry ? StringTable.gwf() : StringTable.gsn()) + StringTable.jig();
        netCredentialName.Text = editedCredential.Prefix;
        netCredentialAddress.Text = editedCredential.UserName;
        netCredentialPassword.Text = new string(passwordReplacementCharacter, editedCredential.GetPassword().Length);
        nudTimeout.Value = editedCredential.Timeout;

        toolTip.Active = CopyScheduler.Config.ShowTrayNotifications;
    }

    /// <summary>
    /// handles Ok button event
    /// </summary>
    private void OnOk(object sender, EventArgs e) {
        // Set first; the checks below read DialogResult rather than a local flag, so whatever
        // ShowMessage leaves in it decides whether the address check and the save run.
        DialogResult = DialogResult.OK;

        // A trailing separator is dropped, so a name typed with a final backslash is stored and
        // compared without it.
        string edName = netCredentialName.Text.Trim().TrimEnd(Path.DirectorySeparatorChar);
        string edAddr = netCredentialAddress.Text.Trim();
        string edPass = netCredentialPassword.Text;
        int edTimeout = (int)nudTimeout.Value;

        if (TextHelper.IsNullOrEmpty(edName))
        {
            ShowMessage(StringTable.jih(), netCredentialName, System.Windows.Forms.MessageBoxIcon.Hand);
        }
        else if (!Utilities.IsValidUncPath(edName))
        {
            ShowMessage(StringTable.jii() + edName + StringTable.fqr(), netCredentialName, System.Windows.Forms.MessageBoxIcon.Hand);
        }
        else if (0 != string.Compare(editedCredential.Prefix, edName, true) && AppOptions.FindCredentialByPrefix(edName) != null)
        {
            ShowMessage(StringTable.jij() + edName + StringTable.GetString150(), netCredentialName, System.Windows.Forms.MessageBoxIcon.Hand);
        }
        if (DialogResult == DialogResult.OK && TextHelper.IsNullOrEmpty(edAddr)) {
            ShowMessage(StringTable.jik(), netCredentialAddress, System.Windows.Forms.MessageBoxIcon.Hand);
        }

        if (DialogResult == DialogResult.OK) {
            lock (AppOptions.Credentials) {
                editedCredential.Prefix = edName;
                editedCredential.UserName = edAddr;
                // A stored password abc loads as three replacement characters: leaving them
                // untouched keeps abc, clearing the box stores an empty password, and any other
                // text replaces it.
                if (TextHelper.IsNullOrEmpty(edPass) || edPass != new string(passwordReplacementCharacter, edPass.Length)) {
                    editedCredential.SetPassword(edPass);
                }
                editedCredential.Timeout = edTimeout;
            }

            if (isNewEntry)
                if (!AppOptions.AddCredential(editedCredential))
                {
                    ShowError(StringTable.jij() + edName + StringTable.GetString150(), null, System.Windows.Forms.MessageBoxIcon.Hand);
                    // None keeps the dialog open; editedCredential has already been changed by the
                    // lock block above.
                    DialogResult = DialogResult.None;
                }

            CopyScheduler.PublishStatus();
        }
    }

    #region Dispose

    protected override void Dispose(bool disposing) {
        if (disposing && (components != null)) {
            components.Dispose();
        }
        base.Dispose(disposing);
    }
    #endregion

    #region Designer Logic

    private void InitializeComponent() {
        this.components = new System.ComponentModel.Container();
        this.buttOk = new System.Windows.Forms.Button();
        this.buttCancel = new System.Windows.Forms.Button();
        this.labelName = new System.Windows.Forms.Label();
        this.labelRemoteAddress = new System.Windows.Forms.Label();
        this.labelPsk = new System.Windows.Forms.Label();
        this.labelTimeout = new System.Windows.Forms.Label();
        this.netCredentialName = new System.Windows.Forms.TextBox();
        this.netCredentialAddress = new System.Windows.Forms.TextBox();
        this.netCredentialPassword = new TextBox();
        this.labelSeconds = new System.Windows.Forms.Label();
        this.toolTip = new System.Windows.Forms.ToolTip(this.components);
        this.nudTimeout = new BetterNumericUpDown();
        ((System.ComponentModel.ISupportInitialize)(this.nudTimeout)).BeginInit();
        this.SuspendLayout();
        // 
        // buttOk
        // 
        this.buttOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
        this.buttOk.DialogResult = System.Windows.Forms.DialogResult.OK;
        this.buttOk.Location = new System.Drawing.Point(167, 154);
        this.buttOk.Name = StringTable.fpk();
        this.buttOk.Size = new System.Drawing.Size(75, 23);
        this.buttOk.TabIndex = 9;
        this.buttOk.Text = StringTable.fpl();
        this.buttOk.UseVisualStyleBackColor = true;
        this.buttOk.Click += new System.EventHandler(this.OnOk);
        // 
        // buttCancel
        // 
        this.buttCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
        this.buttCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        this.buttCancel.Location = new System.Drawing.Point(248, 154);
        this.buttCancel.Name = StringTable.fme();
        this.buttCancel.Size = new System.Drawing.Size(75, 23);
        this.buttCancel.TabIndex = 10;
        this.buttCancel.Text = StringTable.fmf();
        this.buttCancel.UseVisualStyleBackColor = true;
        // 
        // labelName
        // 
        this.labelName.AutoSize = true;
        this.labelName.Location = new System.Drawing.Point(6, 32);
        this.labelName.Name = StringTable.jil();
        this.labelName.Size = new System.Drawing.Size(74, 13);
        this.labelName.TabIndex = 0;
        this.labelName.Text = StringTable.jim();
        // 
        // labelRemoteAddress
        // 
        this.labelRemoteAddress.AutoSize = true;
        this.labelRemoteAddress.Location = new System.Drawing.Point(19, 63);
        this.labelRemoteAddress.Name = StringTable.jin();
        this.labelRemoteAddress.Size = new System.Drawing.Size(61, 13);
        this.labelRemoteAddress.TabIndex = 2;
        this.labelRemoteAddress.Text = StringTable.jio();
        // 
        // labelPsk
        // 
        this.labelPsk.AutoSize = true;
        this.labelPsk.Location = new System.Drawing.Point(24, 94);
        this.labelPsk.Name = StringTable.jip();
        this.labelPsk.Size = new System.Drawing.Size(56, 13);
        this.labelPsk.TabIndex = 4;
        this.labelPsk.Text = StringTable.jiq();
        // 
        // labelTimeout
        // 
        this.labelTimeout.AutoSize = true;
        this.labelTimeout.Location = new System.Drawing.Point(32, 125);
        this.labelTimeout.Name = StringTable.jir();
        this.labelTimeout.Size = new System.Drawing.Size(48, 13);
        this.labelTimeout.TabIndex = 6;
        this.labelTimeout.Text = StringTable.jis();
        // 
        // netCredentialName
        // 
        this.netCredentialName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
        this.netCredentialName.Location = new System.Drawing.Point(86, 28);
        this.netCredentialName.Name = StringTable.jit();
        this.netCredentialName.Size = new System.Drawing.Size(237, 20);
        this.netCredentialName.TabIndex = 1;
        this.toolTip.SetToolTip(this.netCredentialName, StringTable.jiu());
        // 
        // netCredentialAddress
        // 
        this.netCredentialAddress.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
        this.netCredentialAddress.Location = new System.Drawing.Point(86, 59);
        this.netCredentialAddress.Name = StringTable.jiv();
        this.netCredentialAddress.Size = new System.Drawing.Size(237, 20);
        this.netCredentialAddress.TabIndex = 3;
        this.toolTip.SetToolTip(this.netCredentialAddress, StringTable.jiw());
        // 
        // netCredentialPassword
        // 
        this.netCredentialPassword.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
        this.netCredentialPassword.Location = new System.Drawing.Point(86, 90);
        this.netCredentialPassword.Name = StringTable.jix();
        this.netCredentialPassword.Size = new System.Drawing.Size(237, 20);
        this.netCredentialPassword.TabIndex = 5;
        this.toolTip.SetToolTip(this.netCredentialPassword, StringTable.jiy());
        this.netCredentialPassword.UseSystemPasswordChar = true;
        // 
        // labelSeconds
        // 
        this.labelSeconds.AutoSize = true;
        this.labelSeconds.Location = new System.Drawing.Point(146, 125);
        this.labelSeconds.Name = StringTable.jfs();
        this.labelSeconds.Size = new System.Drawing.Size(47, 13);
        this.labelSeconds.TabIndex = 8;
        this.labelSeconds.Text = StringTable.jft();
        // 
        // nudTimeout
        // 
        this.nudTimeout.Location = new System.Drawing.Point(86, 123);
        this.nudTimeout.Maximum = new decimal(new int[] {
            60,
            0,
            0,
            0});
        this.nudTimeout.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
        this.nudTimeout.Name = StringTable.jiz();
        this.nudTimeout.Size = new System.Drawing.Size(54, 20);
        this.nudTimeout.TabIndex = 7;
        this.nudTimeout.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
        this.toolTip.SetToolTip(this.nudTimeout, StringTable.jja());
        this.nudTimeout.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
        // 
        // EditCredentialDialog
        // 
        this.AcceptButton = this.buttOk;
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.CancelButton = this.buttCancel;
        this.ClientSize = new System.Drawing.Size(334, 186);
        this.Controls.Add(this.nudTimeout);
        this.Controls.Add(this.labelSeconds);
        this.Controls.Add(this.netCredentialPassword);
        this.Controls.Add(this.netCredentialAddress);
        this.Controls.Add(this.netCredentialName);
        this.Controls.Add(this.labelTimeout);
        this.Controls.Add(this.labelPsk);
        this.Controls.Add(this.labelRemoteAddress);
        this.Controls.Add(this.labelName);
        this.Controls.Add(this.buttOk);
        this.Controls.Add(this.buttCancel);
        this.MaximizeBox = false;
        this.MaximumSize = new System.Drawing.Size(800, 225);
        this.MinimizeBox = false;
        this.MinimumSize = new System.Drawing.Size(350, 225);
        this.Name = StringTable.jjb();
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
        this.Text = StringTable.jjc();
        this.Load += new System.EventHandler(this.OnLoad);
        ((System.ComponentModel.ISupportInitialize)(this.nudTimeout)).EndInit();
        this.ResumeLayout(false);
        this.PerformLayout();
    }
    #endregion
}
}
