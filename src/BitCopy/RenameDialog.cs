/*
 * A small modal form for renaming: setting NewName shows the current name in the label and
 * prefills the text box with it, and EnteredName returns the typed text trimmed. OK closes with
 * DialogResult.OK, Cancel closes with Cancel, and each activation puts the caret back in the text
 * box.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Localization;

namespace BitCopy
{
    /// <summary>
    /// Renaming.
    /// </summary>
    public class RenameDialog: LimitSizingForm
    {
        private IContainer components;
        private Button btOK;
        private Button btCancel;
        private Label lbOldName;
        private Label lbNewName;
        private TextBox tbNewName;
        private Label nameCurrent;

        public RenameDialog()
        {
            InitializeComponent();
        }

        internal string NewName
        {
            get { return nameCurrent.Text; }
            set { tbNewName.Text = nameCurrent.Text = value; }
        }

        internal string EnteredName
        {
            // Trimmed, so input of only spaces comes back as an empty string.
            get { return tbNewName.Text.Trim(); }
        }

        private void btOK_Click(object sender, System.EventArgs args)
        {
            // Setting DialogResult on a modally shown form closes it.
            DialogResult = DialogResult.OK;
        }

        private void Form_Activated(object sender, System.EventArgs args)
        {
            tbNewName.Focus();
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
            btOK = new Button();
            btCancel = new Button();
            lbOldName = new Label();
            lbNewName = new Label();
            tbNewName = new TextBox();
            nameCurrent = new Label();
            SuspendLayout();

            btOK.Location = new Point(118, 79);
            btOK.Name = StringTable.RenameOkButtonName();
            btOK.Size = new Size(75, 23);
            btOK.TabIndex = 0;
            btOK.Text = StringTable.RenameOkButtonText();
            btOK.UseVisualStyleBackColor = true;
            btOK.Click += btOK_Click;

            btCancel.CausesValidation = false;
            btCancel.DialogResult = DialogResult.Cancel;
            btCancel.Location = new Point(210, 79);
            btCancel.Name = StringTable.CancelButtonName();
            btCancel.Size = new Size(75, 23);
            btCancel.TabIndex = 1;
            btCancel.Text = StringTable.CancelButtonText();
            btCancel.UseVisualStyleBackColor = true;

            lbOldName.AutoSize = true;
            lbOldName.Location = new Point(14, 15);
            lbOldName.Name = StringTable.OldNameLabelName();
            lbOldName.Size = new Size(76, 13);
            lbOldName.TabIndex = 2;
            lbOldName.Text = StringTable.OldNameLabelText();

            lbNewName.AutoSize = true;
            lbNewName.Location = new Point(27, 42);
            lbNewName.Name = StringTable.NewNameLabelName();
            lbNewName.Size = new Size(63, 13);
            lbNewName.TabIndex = 3;
            lbNewName.Text = StringTable.NewNameLabelText();

            tbNewName.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            tbNewName.Location = new Point(97, 39);
            tbNewName.Name = StringTable.NewNameBoxName();
            tbNewName.Size = new Size(187, 20);
            tbNewName.TabIndex = 5;

            nameCurrent.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            nameCurrent.Location = new Point(97, 11);
            nameCurrent.Name = StringTable.CurrentNameLabelName();
            nameCurrent.Size = new Size(187, 21);
            nameCurrent.TabIndex = 7;
            nameCurrent.TextAlign = ContentAlignment.MiddleLeft;

            AcceptButton = btOK;
            AutoScaleDimensions = new SizeF(6f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = btCancel;
            ClientSize = new Size(297, 111);
            ControlBox = false;
            Controls.Add(nameCurrent);
            Controls.Add(tbNewName);
            Controls.Add(lbNewName);
            Controls.Add(lbOldName);
            Controls.Add(btCancel);
            Controls.Add(btOK);
            MaximizeBox = false;
            MaximumSize = new Size(800, 150);
            MinimizeBox = false;
            MinimumSize = new Size(313, 150);
            Name = StringTable.RenameDialogName();
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = StringTable.RenameDialogTitle();
            Activated += Form_Activated;
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
