/*
 * Lists the entries of CopyScheduler.CopyRegistry.Credentials by prefix and user name, with each
 * row's Tag holding its credential. Add and Edit open EditCredentialDialog, and Remove deletes an
 * entry by prefix through the registry. Every change rebuilds the list and reselects a row. A
 * single OK button closes the dialog and also answers Escape.
 */
using System;
using System.Windows.Forms;
using Localization;
using Support;

namespace BitCopy
{
    /// <summary>
    /// Lists the stored network credentials; adds, edits or removes one. Each change is saved at
    /// once.
    /// </summary>
    public class NetworkCredentialsDialog : BaseForm
    {
        private System.ComponentModel.IContainer components;
        private ListView credentialList;
        private ColumnHeader nameColumn;
        private ColumnHeader userColumn;
        private Button addButton;
        private Button editButton;
        private Button removeButton;
        private Button okButton;

        public NetworkCredentialsDialog()
        {
            InitializeComponent();
        }

        private void OnLoad(object sender, EventArgs e)
        {
            Utilities.KeepOnScreen(this);
            ReloadList(null);
        }

        /// <summary>
        /// Fills the list from the stored credentials and selects the given one, if listed.
        /// </summary>
        private void ReloadList(CopyGroup2 selected)
        {
            credentialList.BeginUpdate();
            credentialList.Items.Clear();
            // Holds the lock on the shared credential collection while enumerating it, so code
            // that locks the same object cannot change it mid-loop.
            lock (CopyScheduler.CopyRegistry.Credentials)
            {
                foreach (CopyGroup2 credential in CopyScheduler.CopyRegistry.Credentials)
                {
                    ListViewItem item = new ListViewItem(new string[] { credential.Prefix, credential.UserName });
                    item.Tag = credential;
                    credentialList.Items.Add(item);
                    // The selection is set after the row is added; passing null selects no row.
                    item.Selected = credential == selected;
                }
            }
            credentialList.EndUpdate();
            // Clearing the items drops the selection, so the buttons are recomputed after the
            // rebuild.
            UpdateButtons();
        }

        private CopyGroup2 GetSelectedCredential()
        {
            // MultiSelect is off, so at most one row is selected.
            return credentialList.SelectedItems.Count > 0 ? (CopyGroup2)credentialList.SelectedItems[0].Tag : null;
        }

        private void UpdateButtons()
        {
            editButton.Enabled = removeButton.Enabled = GetSelectedCredential() != null;
        }

        private void CredentialList_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateButtons();
        }

        /// <summary>
        /// The credential dialog stores the new or edited credential and saves it on OK.
        /// </summary>
        private void EditCredential(bool isNewEntry)
        {
            using (EditCredentialDialog dialog = new EditCredentialDialog())
            {
                // The selected credential is passed even for a new entry. After OK, the list
                // reselects whatever the dialog left in editedCredential; on Cancel, the list is
                // left as it was.
                dialog.isNewEntry = isNewEntry;
                dialog.editedCredential = GetSelectedCredential();
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    ReloadList(dialog.editedCredential);
                }
            }
        }

        private void AddButton_Click(object sender, EventArgs e)
        {
            EditCredential(true);
        }

        private void EditButton_Click(object sender, EventArgs e)
        {
            EditCredential(false);
        }

        private void CredentialList_DoubleClick(object sender, EventArgs e)
        {
            // Double-clicking empty space leaves nothing selected, so no dialog opens.
            if (GetSelectedCredential() != null)
            {
                EditCredential(false);
            }
        }

        private void RemoveButton_Click(object sender, EventArgs e)
        {
            // The selection is non-null because Remove is enabled only with one. Status is
            // published only when the registry reports a removal, and the list is rebuilt either
            // way.
            if (CopyScheduler.CopyRegistry.RemoveCredential(GetSelectedCredential().Prefix))
            {
                CopyScheduler.PublishStatus();
            }
            ReloadList(null);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            credentialList = new ListView();
            nameColumn = new ColumnHeader();
            userColumn = new ColumnHeader();
            addButton = new Button();
            editButton = new Button();
            removeButton = new Button();
            okButton = new Button();
            SuspendLayout();
            // 
            // credentialList
            // 
            credentialList.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            credentialList.Columns.AddRange(new ColumnHeader[] { nameColumn, userColumn });
            credentialList.FullRowSelect = true;
            credentialList.HideSelection = false;
            credentialList.Location = new System.Drawing.Point(12, 12);
            credentialList.MultiSelect = false;
            credentialList.Size = new System.Drawing.Size(316, 200);
            credentialList.TabIndex = 0;
            credentialList.UseCompatibleStateImageBehavior = false;
            credentialList.View = View.Details;
            credentialList.SelectedIndexChanged += CredentialList_SelectedIndexChanged;
            credentialList.DoubleClick += CredentialList_DoubleClick;
            // 
            // nameColumn
            // 
            nameColumn.Text = StringTable.jim();
            nameColumn.Width = 180;
            // 
            // userColumn
            // 
            userColumn.Text = StringTable.jio();
            userColumn.Width = 120;
            // 
            // addButton
            // 
            addButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            addButton.Location = new System.Drawing.Point(334, 12);
            addButton.Size = new System.Drawing.Size(75, 23);
            addButton.TabIndex = 1;
            addButton.Text = StringTable.AddButtonText();
            addButton.UseVisualStyleBackColor = true;
            addButton.Click += AddButton_Click;
            // 
            // editButton
            // 
            editButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            editButton.Location = new System.Drawing.Point(334, 41);
            editButton.Size = new System.Drawing.Size(75, 23);
            editButton.TabIndex = 2;
            editButton.Text = StringTable.EditButtonText();
            editButton.UseVisualStyleBackColor = true;
            editButton.Click += EditButton_Click;
            // 
            // removeButton
            // 
            removeButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            removeButton.Location = new System.Drawing.Point(334, 70);
            removeButton.Size = new System.Drawing.Size(75, 23);
            removeButton.TabIndex = 3;
            removeButton.Text = StringTable.RemoveButtonText();
            removeButton.UseVisualStyleBackColor = true;
            removeButton.Click += RemoveButton_Click;
            // 
            // okButton
            // 
            okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            okButton.DialogResult = DialogResult.OK;
            okButton.Location = new System.Drawing.Point(334, 189);
            okButton.Size = new System.Drawing.Size(75, 23);
            okButton.TabIndex = 4;
            okButton.Text = StringTable.OkButtonText();
            okButton.UseVisualStyleBackColor = true;
            // 
            // NetworkCredentialsDialog
            // 
            AcceptButton = okButton;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = okButton;
            ClientSize = new System.Drawing.Size(421, 224);
            Controls.Add(credentialList);
            Controls.Add(addButton);
            Controls.Add(editButton);
            Controls.Add(removeButton);
            Controls.Add(okButton);
            MaximizeBox = false;
            MinimizeBox = false;
            MinimumSize = new System.Drawing.Size(350, 200);
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = StringTable.NetworkCredentialsTitle();
            Load += OnLoad;
            ResumeLayout(false);
        }
    }
}
