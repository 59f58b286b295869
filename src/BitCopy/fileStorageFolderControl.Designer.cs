using Localization;

namespace BitCopy
{
    partial class FileStorageFolderControl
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FileStorageFolderControl));
            this.panel1 = new System.Windows.Forms.Panel();
            this.groupBox = new System.Windows.Forms.GroupBox();
            this.pictureBox3 = new System.Windows.Forms.PictureBox();
            this.questionMarkImageLabel = new System.Windows.Forms.PictureBox();
            this.gearImageLabel = new System.Windows.Forms.PictureBox();
            this.driveNameLabel = new System.Windows.Forms.Label();
            this.manageDrivesButton = new System.Windows.Forms.Button();
            this.folderTextBox = new System.Windows.Forms.TextBox();
            this.driveLabel = new BitCopy.StableLabel();
            this.folderTreeButton = new System.Windows.Forms.Button();
            this.driveImageList = new System.Windows.Forms.ImageList(this.components);
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.panel1.SuspendLayout();
            this.groupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.questionMarkImageLabel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gearImageLabel)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.groupBox);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = StringTable.PanelName();
            this.panel1.Size = new System.Drawing.Size(412, 70);
            this.panel1.TabIndex = 0;
            // 
            // groupBox
            // 
            this.groupBox.Controls.Add(this.pictureBox3);
            this.groupBox.Controls.Add(this.questionMarkImageLabel);
            this.groupBox.Controls.Add(this.gearImageLabel);
            this.groupBox.Controls.Add(this.driveNameLabel);
            this.groupBox.Controls.Add(this.manageDrivesButton);
            this.groupBox.Controls.Add(this.folderTextBox);
            this.groupBox.Controls.Add(this.driveLabel);
            this.groupBox.Controls.Add(this.folderTreeButton);
            this.groupBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox.Location = new System.Drawing.Point(0, 0);
            this.groupBox.Name = StringTable.GroupBoxName();
            this.groupBox.Size = new System.Drawing.Size(412, 70);
            this.groupBox.TabIndex = 0;
            this.groupBox.TabStop = false;
            this.groupBox.Text = StringTable.GroupBoxText();
            // 
            // pictureBox3
            // 
            this.pictureBox3.Image = ((System.Drawing.Image)(resources.GetObject(StringTable.MarkerImageKey())));
            this.pictureBox3.Location = new System.Drawing.Point(19, 39);
            this.pictureBox3.Name = StringTable.MarkerName();
            this.pictureBox3.Size = new System.Drawing.Size(15, 25);
            this.pictureBox3.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pictureBox3.TabIndex = 7;
            this.pictureBox3.TabStop = false;
            // 
            // questionMarkImageLabel
            // 
            this.questionMarkImageLabel.Image = ((System.Drawing.Image)(resources.GetObject(StringTable.QuestionImageKey())));
            this.questionMarkImageLabel.InitialImage = null;
            this.questionMarkImageLabel.Location = new System.Drawing.Point(37, 44);
            this.questionMarkImageLabel.Name = StringTable.QuestionName();
            this.questionMarkImageLabel.Size = new System.Drawing.Size(18, 16);
            this.questionMarkImageLabel.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.questionMarkImageLabel.TabIndex = 6;
            this.questionMarkImageLabel.TabStop = false;
            // 
            // gearImageLabel
            // 
            this.gearImageLabel.Image = ((System.Drawing.Image)(resources.GetObject(StringTable.GearImageKey())));
            this.gearImageLabel.Location = new System.Drawing.Point(17, 19);
            this.gearImageLabel.Name = StringTable.GearName();
            this.gearImageLabel.Size = new System.Drawing.Size(18, 18);
            this.gearImageLabel.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.gearImageLabel.TabIndex = 5;
            this.gearImageLabel.TabStop = false;
            // 
            // driveNameLabel
            // 
            this.driveNameLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.driveNameLabel.AutoSize = true;
            this.driveNameLabel.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
            this.driveNameLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.driveNameLabel.Location = new System.Drawing.Point(265, 18);
            this.driveNameLabel.Name = StringTable.DriveNameLabelName();
            this.driveNameLabel.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.driveNameLabel.Size = new System.Drawing.Size(76, 19);
            this.driveNameLabel.TabIndex = 1;
            this.driveNameLabel.Text = StringTable.DriveNameLabelText();
            this.toolTip1.SetToolTip(this.driveNameLabel, StringTable.DriveNameLabelTip());
            this.driveNameLabel.DoubleClick += new System.EventHandler(this.driveNameLabel_DoubleClick);
            // 
            // manageDrivesButton
            // 
            this.manageDrivesButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.manageDrivesButton.Location = new System.Drawing.Point(345, 16);
            this.manageDrivesButton.Name = StringTable.ManageButtonName();
            this.manageDrivesButton.Size = new System.Drawing.Size(62, 23);
            this.manageDrivesButton.TabIndex = 2;
            this.manageDrivesButton.Text = StringTable.ManageButtonText();
            this.toolTip1.SetToolTip(this.manageDrivesButton, StringTable.ManageButtonTip());
            this.manageDrivesButton.UseVisualStyleBackColor = true;
            this.manageDrivesButton.Click += new System.EventHandler(this.manageDrivesButton_Click);
            // 
            // folderTextBox
            // 
            this.folderTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.folderTextBox.Location = new System.Drawing.Point(57, 42);
            this.folderTextBox.Name = StringTable.FolderTextBoxName();
            this.folderTextBox.Size = new System.Drawing.Size(284, 20);
            this.folderTextBox.TabIndex = 3;
            this.folderTextBox.Text = StringTable.FolderTextBoxText();
            this.toolTip1.SetToolTip(this.folderTextBox, StringTable.FolderTextBoxTip());
            this.folderTextBox.TextChanged += new System.EventHandler(this.folderTextBox_TextChanged);
            this.folderTextBox.Leave += new System.EventHandler(this.folderTextBox_Leave);
            // 
            // driveLabel
            // 
            this.driveLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.driveLabel.Location = new System.Drawing.Point(37, 20);
            this.driveLabel.Name = StringTable.DriveLabelName();
            this.driveLabel.Size = new System.Drawing.Size(222, 16);
            this.driveLabel.TabIndex = 0;
            this.driveLabel.Text = StringTable.DriveLabelText();
            // 
            // folderTreeButton
            // 
            this.folderTreeButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.folderTreeButton.Location = new System.Drawing.Point(345, 41);
            this.folderTreeButton.Name = StringTable.FolderButtonName();
            this.folderTreeButton.Size = new System.Drawing.Size(62, 23);
            this.folderTreeButton.TabIndex = 4;
            this.folderTreeButton.Text = StringTable.FolderButtonText();
            this.toolTip1.SetToolTip(this.folderTreeButton, StringTable.FolderButtonTip());
            this.folderTreeButton.UseVisualStyleBackColor = true;
            this.folderTreeButton.Click += new System.EventHandler(this.folderTreeButton_Click);
            // 
            // driveImageList
            // 
            this.driveImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject(StringTable.DriveImagesKey())));
            this.driveImageList.TransparentColor = System.Drawing.Color.Transparent;
            this.driveImageList.Images.SetKeyName(0, StringTable.DriveImage0());
            this.driveImageList.Images.SetKeyName(1, StringTable.DriveImage1());
            this.driveImageList.Images.SetKeyName(2, StringTable.DriveImage2());
            this.driveImageList.Images.SetKeyName(3, StringTable.DriveImage3());
            this.driveImageList.Images.SetKeyName(4, StringTable.DriveImage4());
            this.driveImageList.Images.SetKeyName(5, StringTable.DriveImage5());
            // 
            // FileStorageFolderControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel1);
            this.Name = StringTable.ControlName();
            this.Size = new System.Drawing.Size(412, 70);
            this.panel1.ResumeLayout(false);
            this.groupBox.ResumeLayout(false);
            this.groupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.questionMarkImageLabel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gearImageLabel)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.GroupBox groupBox;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.ImageList driveImageList;
        private System.Windows.Forms.PictureBox gearImageLabel;
        private System.Windows.Forms.Label driveNameLabel;
        private System.Windows.Forms.Button manageDrivesButton;
        private System.Windows.Forms.TextBox folderTextBox;
        private StableLabel driveLabel;
        private System.Windows.Forms.Button folderTreeButton;
        private System.Windows.Forms.PictureBox questionMarkImageLabel;
        private System.Windows.Forms.PictureBox pictureBox3;
    }
}
