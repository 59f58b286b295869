using System.Windows.Forms;
using BitCopy;

namespace BitCopy
{
    partial class ImportConflictDialog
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
            this.btn_ok = new System.Windows.Forms.Button();
            this.intro = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.radioUseImported = new System.Windows.Forms.RadioButton();
            this.radioUseExisting = new System.Windows.Forms.RadioButton();
            this.tip_imported = new System.Windows.Forms.Label();
            this.tip_existing = new System.Windows.Forms.Label();
            this.tip_both = new System.Windows.Forms.Label();
            this.radioKeepBoth = new System.Windows.Forms.RadioButton();
            this.tip_merge = new System.Windows.Forms.Label();
            this.radioMergeLinks = new System.Windows.Forms.RadioButton();
            this.boxFutureConflicts = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // btn_ok
            // 
            this.btn_ok.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btn_ok.Location = new System.Drawing.Point(347, 286);
            this.btn_ok.Name = "btn_ok";
            this.btn_ok.Size = new System.Drawing.Size(75, 23);
            this.btn_ok.TabIndex = 11;
            this.btn_ok.Text = "OK";
            this.btn_ok.UseVisualStyleBackColor = true;
            this.btn_ok.Click += new System.EventHandler(this.btn_ok_Click);
            // 
            // intro
            // 
            this.intro.AutoSize = true;
            this.intro.Location = new System.Drawing.Point(12, 9);
            this.intro.Name = "intro";
            this.intro.Size = new System.Drawing.Size(308, 13);
            this.intro.TabIndex = 0;
            this.intro.Text = "A linked disk already exists with the same name as the option \"Config:Test\".";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(37, 36);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(127, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "What would you like to do?";
            // 
            // radioUseImported
            // 
            this.radioUseImported.AutoSize = true;
            this.radioUseImported.Checked = true;
            this.radioUseImported.Location = new System.Drawing.Point(40, 64);
            this.radioUseImported.Name = "radioUseImported";
            this.radioUseImported.Size = new System.Drawing.Size(139, 17);
            this.radioUseImported.TabIndex = 2;
            this.radioUseImported.TabStop = true;
            this.radioUseImported.Text = "Use linked disk option.";
            this.radioUseImported.UseVisualStyleBackColor = true;
            // 
            // radioUseExisting
            // 
            this.radioUseExisting.AutoSize = true;
            this.radioUseExisting.Location = new System.Drawing.Point(40, 116);
            this.radioUseExisting.Name = "radioUseExisting";
            this.radioUseExisting.Size = new System.Drawing.Size(146, 17);
            this.radioUseExisting.TabIndex = 4;
            this.radioUseExisting.TabStop = true;
            this.radioUseExisting.Text = "Use existing disk option.";
            this.radioUseExisting.UseVisualStyleBackColor = true;
            // 
            // tip_imported
            // 
            this.tip_imported.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.tip_imported.BackColor = System.Drawing.SystemColors.Info;
            this.tip_imported.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tip_imported.Location = new System.Drawing.Point(203, 54);
            this.tip_imported.Name = "tip_imported";
            this.tip_imported.Padding = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.tip_imported.Size = new System.Drawing.Size(216, 37);
            this.tip_imported.TabIndex = 3;
            this.tip_imported.Text = "Ignore this conflict and use the new disk option \'Config:Test\'";
            this.tip_imported.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tip_existing
            // 
            this.tip_existing.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.tip_existing.BackColor = System.Drawing.SystemColors.Info;
            this.tip_existing.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tip_existing.Location = new System.Drawing.Point(203, 106);
            this.tip_existing.Name = "tip_existing";
            this.tip_existing.Padding = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.tip_existing.Size = new System.Drawing.Size(216, 37);
            this.tip_existing.TabIndex = 5;
            this.tip_existing.Text = "Ignore this import and discard the disk option \'Config:Test\'";
            this.tip_existing.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tip_both
            // 
            this.tip_both.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.tip_both.BackColor = System.Drawing.SystemColors.Info;
            this.tip_both.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tip_both.Location = new System.Drawing.Point(203, 158);
            this.tip_both.Name = "tip_both";
            this.tip_both.Padding = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.tip_both.Size = new System.Drawing.Size(216, 50);
            this.tip_both.TabIndex = 7;
            this.tip_both.Text = "Keep both disk options. The disk option \'Config:Test\' will appear to duplicate yo" +
    "ur other disk option(s).";
            this.tip_both.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // radioKeepBoth
            // 
            this.radioKeepBoth.AutoSize = true;
            this.radioKeepBoth.Location = new System.Drawing.Point(40, 175);
            this.radioKeepBoth.Name = "radioKeepBoth";
            this.radioKeepBoth.Size = new System.Drawing.Size(143, 17);
            this.radioKeepBoth.TabIndex = 6;
            this.radioKeepBoth.TabStop = true;
            this.radioKeepBoth.Text = "Keep both Disk options.";
            this.radioKeepBoth.UseVisualStyleBackColor = true;
            // 
            // tip_merge
            // 
            this.tip_merge.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.tip_merge.BackColor = System.Drawing.SystemColors.Info;
            this.tip_merge.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tip_merge.Location = new System.Drawing.Point(203, 223);
            this.tip_merge.Name = "tip_merge";
            this.tip_merge.Padding = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.tip_merge.Size = new System.Drawing.Size(216, 50);
            this.tip_merge.TabIndex = 9;
            this.tip_merge.Text = "Use the old folder locations from the old files, but use the new files.";
            this.tip_merge.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // radioMergeLinks
            // 
            this.radioMergeLinks.AutoSize = true;
            this.radioMergeLinks.Location = new System.Drawing.Point(40, 240);
            this.radioMergeLinks.Name = "radioMergeLinks";
            this.radioMergeLinks.Size = new System.Drawing.Size(79, 17);
            this.radioMergeLinks.TabIndex = 8;
            this.radioMergeLinks.TabStop = true;
            this.radioMergeLinks.Text = "Merge files.";
            this.radioMergeLinks.UseVisualStyleBackColor = true;
            // 
            // boxFutureConflicts
            // 
            this.boxFutureConflicts.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.boxFutureConflicts.AutoSize = true;
            this.boxFutureConflicts.Location = new System.Drawing.Point(66, 290);
            this.boxFutureConflicts.Name = "boxFutureConflicts";
            this.boxFutureConflicts.Size = new System.Drawing.Size(261, 17);
            this.boxFutureConflicts.TabIndex = 10;
            this.boxFutureConflicts.Text = "Always use the \'Keep both\' option in future conflicts";
            this.boxFutureConflicts.UseVisualStyleBackColor = true;
            // 
            // ImportProfileConflict
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(434, 321);
            this.ControlBox = false;
            this.Controls.Add(this.boxFutureConflicts);
            this.Controls.Add(this.tip_merge);
            this.Controls.Add(this.radioMergeLinks);
            this.Controls.Add(this.tip_both);
            this.Controls.Add(this.radioKeepBoth);
            this.Controls.Add(this.tip_existing);
            this.Controls.Add(this.tip_imported);
            this.Controls.Add(this.radioUseExisting);
            this.Controls.Add(this.radioUseImported);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.intro);
            this.Controls.Add(this.btn_ok);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ImportProfileConflict";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Disk Clone Conflict";
            this.Load += new System.EventHandler(this.ImportConflictDialog_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button btn_ok;
        private System.Windows.Forms.Label intro;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.RadioButton radioUseImported;
        private System.Windows.Forms.RadioButton radioUseExisting;
        private Label tip_imported;
        private Label tip_existing;
        private Label tip_both;
        private RadioButton radioKeepBoth;
        private Label tip_merge;
        private RadioButton radioMergeLinks;
        private CheckBox boxFutureConflicts;
    }
}
