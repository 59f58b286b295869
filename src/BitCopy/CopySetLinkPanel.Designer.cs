using Support;
using App.Binding;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Localization;

namespace BitCopy {
    partial class CopySetLinkPanel {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose( bool disposing ) {
            if ( disposing && ( components != null ) ) {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.uxSourcePicker = new BitCopy.FileStorageFolderControl();
            this.uxDestPicker = new BitCopy.FileStorageFolderControl();
            this.uxLabel = new System.Windows.Forms.Label();
            this.uxSourceSubfolder = new System.Windows.Forms.Button();
            this.uxTargetSubfolder = new System.Windows.Forms.Button();
            this.uxToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // uxSourcePicker
            // 
            this.uxSourcePicker.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.uxSourcePicker.Location = new System.Drawing.Point(6, 30);
            this.uxSourcePicker.Name = "uxSourcePicker";
            this.uxSourcePicker.Size = new System.Drawing.Size(454, 68);
            this.uxSourcePicker.TabIndex = 3;
            this.uxSourcePicker.Usage = Usage.Src;
            // 
            // uxDestPicker
            // 
            this.uxDestPicker.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.uxDestPicker.Location = new System.Drawing.Point(6, 112);
            this.uxDestPicker.Name = "uxDestPicker";
            this.uxDestPicker.Size = new System.Drawing.Size(454, 68);
            this.uxDestPicker.TabIndex = 4;
            this.uxDestPicker.Usage = Usage.Dst;
            // 
            // uxLabel
            // 
            this.uxLabel.AutoSize = true;
            this.uxLabel.Location = new System.Drawing.Point(3, 5);
            this.uxLabel.Name = "uxLabel";
            this.uxLabel.Size = new System.Drawing.Size(30, 13);
            this.uxLabel.TabIndex = 0;
            this.uxLabel.Text = "Link";
            // 
            // uxSourceSubfolder
            // 
            this.uxSourceSubfolder.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.uxSourceSubfolder.Location = new System.Drawing.Point(296, 1);
            this.uxSourceSubfolder.Name = "uxSourceSubfolder";
            this.uxSourceSubfolder.Size = new System.Drawing.Size(77, 23);
            this.uxSourceSubfolder.TabIndex = 1;
            this.uxSourceSubfolder.Text = "Edit Source";
            this.uxToolTip.SetToolTip(this.uxSourceSubfolder, "Edit the source of selected file links");
            this.uxSourceSubfolder.UseVisualStyleBackColor = true;
            this.uxSourceSubfolder.Click += new System.EventHandler(this.onSourceClear);
            // 
            // uxTargetSubfolder
            // 
            this.uxTargetSubfolder.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.uxTargetSubfolder.Location = new System.Drawing.Point(379, 1);
            this.uxTargetSubfolder.Name = "uxTargetSubfolder";
            this.uxTargetSubfolder.Size = new System.Drawing.Size(77, 23);
            this.uxTargetSubfolder.TabIndex = 2;
            this.uxTargetSubfolder.Text = "Edit Target";
            this.uxToolTip.SetToolTip(this.uxTargetSubfolder, "Edit the target of selected file links");
            this.uxTargetSubfolder.UseVisualStyleBackColor = true;
            this.uxTargetSubfolder.Click += new System.EventHandler(this.onTargetClear);
            // 
            // CopySetLinkPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.uxTargetSubfolder);
            this.Controls.Add(this.uxSourceSubfolder);
            this.Controls.Add(this.uxLabel);
            this.Controls.Add(this.uxDestPicker);
            this.Controls.Add(this.uxSourcePicker);
            this.Name = "CopySetLinkPanel";
            this.Size = new System.Drawing.Size(464, 188);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private FileStorageFolderControl uxSourcePicker;
        private FileStorageFolderControl uxDestPicker;
        private Label uxLabel;
        private Button uxSourceSubfolder;
        private Button uxTargetSubfolder;
        private ToolTip uxToolTip;
    }
}
