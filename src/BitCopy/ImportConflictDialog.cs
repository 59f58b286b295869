/*
 * Lets the user pick how to resolve an import conflict and stores the answer in Result. Load fills
 * placeholders from Conflict and hides merging for non-groups; OK copies the checked option and
 * checkbox into Result, then closes.
 */
using System;
using System.Windows.Forms;
using App.Binding;
using Localization;

namespace BitCopy
{
    public partial class ImportConflictDialog : BaseForm
    {
        public ImportConflictDialog()
        {
            InitializeComponent();
        }

        internal ImportConflictState Result = new ImportConflictState();

        /// <summary>
        /// Must be set before the form loads, since Load and Render read it.
        /// </summary>
        internal ReminderNode Conflict;
        internal ReminderNode SecondaryConflict;

        private void ImportConflictDialog_Load(object sender, EventArgs e)
        {
            radioUseImported.Checked = true;
            ActiveControl = btn_ok;
            ImportConflictDialog_Render();
            if (!Conflict.IsGroup())
            {
                radioMergeLinks.Visible = tip_merge.Visible = false;
                // Shrinks by the gap between merge tip and OK button, 286 - 223 = 63 pixels in the
                // designer layout.
                Height -= btn_ok.Top - tip_merge.Top;
            }
        }

        private void ImportConflictDialog_Render()
        {
            intro.Text = intro.Text.Replace(StringTable.strConfigTagName(), Conflict.GetFullPath());
            Control[] ctrls = { intro, radioKeepBoth, radioUseImported, radioUseExisting, tip_both, tip_imported, tip_existing };
            foreach (Control ctrl in ctrls)
            {
                // Only these controls get the kind label; the merge controls are left as designed.
                ctrl.Text = ctrl.Text.Replace(StringTable.strConfigTagName2(), Conflict.GetKindLabel());
            }
        }


        private void btn_ok_Click(object sender, EventArgs e)
        {
            this.Result.ApplyToAll = boxFutureConflicts.Checked;
            // If no radio button is checked, Choice keeps its default value.
            if (radioUseImported.Checked)
            {
                this.Result.Choice = ImportConflictOption.UseImported;
            }
            else if (radioUseExisting.Checked)
            {
                this.Result.Choice = ImportConflictOption.UseExisting;
            }
            else if (radioKeepBoth.Checked)
            {
                this.Result.Choice = ImportConflictOption.KeepBoth;
            }
            else if (radioMergeLinks.Checked)
            {
                this.Result.Choice = ImportConflictOption.MergeLinks;
            }
            this.Close();
        }
    }
}
