using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Localization;

namespace BitCopy
{
	public partial class RunScheduleDialog
	{
		private void InitializeComponent()
		{
			this.okButton = new Button();
			this.promptLabel = new Label();
			this.runNowRadio = new RadioButton();
			this.dontRunRadio = new RadioButton();
			this.askLaterRadio = new RadioButton();
			this.askLaterUnitLabel = new Label();
			this.askLaterPicker = new TimePicker();
			this.jobLabel = new StableLabel();
			this.missedLabel = new Label();
			this.runLaterRadio = new RadioButton();
			this.runLaterUnitLabel = new Label();
			this.runLaterPicker = new TimePicker();
			base.SuspendLayout();
			this.okButton.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
			this.okButton.DialogResult = DialogResult.OK;
			this.okButton.Location = new Point(297, 191);
			this.okButton.Name = StringTable.GetString456();
			this.okButton.Size = new Size(75, 23);
			this.okButton.TabIndex = 11;
			this.okButton.Text = StringTable.GetString457();
			this.okButton.UseVisualStyleBackColor = true;
			this.okButton.Click += new EventHandler(this.OkButton_Click);
			this.promptLabel.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
			this.promptLabel.AutoSize = true;
			this.promptLabel.Location = new Point(12, 12);
			this.promptLabel.Name = StringTable.jjk();
			this.promptLabel.Size = new Size(184, 13);
			this.promptLabel.TabIndex = 0;
			this.promptLabel.Text = StringTable.jjl();
			this.promptLabel.TextAlign = ContentAlignment.MiddleLeft;
			this.runNowRadio.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
			this.runNowRadio.AutoSize = true;
			this.runNowRadio.Location = new Point(28, 62);
			this.runNowRadio.Name = StringTable.jjm();
			this.runNowRadio.Size = new Size(94, 17);
			this.runNowRadio.TabIndex = 2;
			this.runNowRadio.TabStop = true;
			this.runNowRadio.Text = StringTable.jjn();
			this.runNowRadio.UseVisualStyleBackColor = true;
			this.runNowRadio.CheckedChanged += new EventHandler(this.Radio_CheckedChanged);
			this.dontRunRadio.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
			this.dontRunRadio.AutoSize = true;
			this.dontRunRadio.Location = new Point(28, 88);
			this.dontRunRadio.Name = StringTable.jjo();
			this.dontRunRadio.Size = new Size(143, 17);
			this.dontRunRadio.TabIndex = 3;
			this.dontRunRadio.TabStop = true;
			this.dontRunRadio.Text = StringTable.jjp();
			this.dontRunRadio.UseVisualStyleBackColor = true;
			this.dontRunRadio.CheckedChanged += new EventHandler(this.Radio_CheckedChanged);
			this.askLaterRadio.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
			this.askLaterRadio.AutoSize = true;
			this.askLaterRadio.Location = new Point(28, 114);
			this.askLaterRadio.Name = StringTable.jjq();
			this.askLaterRadio.Size = new Size(100, 17);
			this.askLaterRadio.TabIndex = 4;
			this.askLaterRadio.TabStop = true;
			this.askLaterRadio.Text = StringTable.jjr();
			this.askLaterRadio.UseVisualStyleBackColor = true;
			this.askLaterRadio.CheckedChanged += new EventHandler(this.Radio_CheckedChanged);
			this.askLaterUnitLabel.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
			this.askLaterUnitLabel.AutoSize = true;
			this.askLaterUnitLabel.Location = new Point(188, 116);
			this.askLaterUnitLabel.Name = StringTable.jjs();
			this.askLaterUnitLabel.Size = new Size(72, 13);
			this.askLaterUnitLabel.TabIndex = 6;
			this.askLaterUnitLabel.Text = StringTable.jjt();
			this.askLaterPicker.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
			this.askLaterPicker.CustomFormat = StringTable.Text1585();
			this.askLaterPicker.Format = DateTimePickerFormat.Custom;
			this.askLaterPicker.Location = new Point(132, 113);
			this.askLaterPicker.Name = StringTable.jju();
			this.askLaterPicker.ShowUpDown = true;
			this.askLaterPicker.Size = new Size(53, 20);
			this.askLaterPicker.TabIndex = 5;
			this.askLaterPicker.Value = new DateTime(2023, 1, 10, 0, 10, 0, 0);
			this.askLaterPicker.ValueChanged += new EventHandler(this.Picker_ValueChanged);
			this.jobLabel.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
			this.jobLabel.Location = new Point(12, 32);
			this.jobLabel.Name = StringTable.jjv();
			this.jobLabel.Size = new Size(360, 20);
			this.jobLabel.TabIndex = 1;
			this.jobLabel.Text = StringTable.jjw();
			this.jobLabel.Visible = false;
			this.missedLabel.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
			this.missedLabel.AutoSize = true;
			this.missedLabel.Location = new Point(25, 168);
			this.missedLabel.Name = StringTable.Text1641();
			this.missedLabel.Size = new Size(323, 13);
			this.missedLabel.TabIndex = 10;
			this.missedLabel.Text = StringTable.Text1642();
			this.runLaterRadio.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
			this.runLaterRadio.AutoSize = true;
			this.runLaterRadio.Location = new Point(28, 140);
			this.runLaterRadio.Name = StringTable.jjx();
			this.runLaterRadio.Size = new Size(152, 17);
			this.runLaterRadio.TabIndex = 7;
			this.runLaterRadio.TabStop = true;
			this.runLaterRadio.Text = StringTable.jjy();
			this.runLaterRadio.UseVisualStyleBackColor = true;
			this.runLaterUnitLabel.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
			this.runLaterUnitLabel.AutoSize = true;
			this.runLaterUnitLabel.Location = new Point(240, 142);
			this.runLaterUnitLabel.Name = StringTable.jjz();
			this.runLaterUnitLabel.Size = new Size(72, 13);
			this.runLaterUnitLabel.TabIndex = 9;
			this.runLaterUnitLabel.Text = StringTable.jjt();
			this.runLaterPicker.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
			this.runLaterPicker.CustomFormat = StringTable.Text1585();
			this.runLaterPicker.Format = DateTimePickerFormat.Custom;
			this.runLaterPicker.Location = new Point(183, 139);
			this.runLaterPicker.Name = StringTable.jka();
			this.runLaterPicker.ShowUpDown = true;
			this.runLaterPicker.Size = new Size(53, 20);
			this.runLaterPicker.TabIndex = 8;
			this.runLaterPicker.Value = new DateTime(2023, 1, 10, 0, 10, 0, 0);
			this.runLaterPicker.ValueChanged += new EventHandler(this.Picker_ValueChanged);
			base.AcceptButton = this.okButton;
			base.AutoScaleDimensions = new SizeF(6f, 13f);
			base.AutoScaleMode = AutoScaleMode.Font;
			base.ClientSize = new Size(384, 221);
			base.Controls.Add(this.runLaterUnitLabel);
			base.Controls.Add(this.runLaterPicker);
			base.Controls.Add(this.runLaterRadio);
			base.Controls.Add(this.missedLabel);
			base.Controls.Add(this.jobLabel);
			base.Controls.Add(this.askLaterUnitLabel);
			base.Controls.Add(this.askLaterPicker);
			base.Controls.Add(this.askLaterRadio);
			base.Controls.Add(this.dontRunRadio);
			base.Controls.Add(this.runNowRadio);
			base.Controls.Add(this.promptLabel);
			base.Controls.Add(this.okButton);
			base.MaximizeBox = false;
			base.MaximumSize = new Size(600, 260);
			base.MinimizeBox = false;
			base.MinimumSize = new Size(390, 260);
			base.Name = StringTable.jkb();
			base.StartPosition = FormStartPosition.CenterScreen;
			this.Text = StringTable.jkc();
			base.TopMost = true;
			base.Load += new EventHandler(this.RunScheduleDialog_Load);
			base.ResumeLayout(false);
			base.PerformLayout();
		}

		private IContainer components;

		private Button okButton;

		private Label promptLabel;

		private RadioButton runNowRadio;

		private RadioButton dontRunRadio;

		private RadioButton askLaterRadio;

		private Label askLaterUnitLabel;

		private TimePicker askLaterPicker;

		private StableLabel jobLabel;

		private Label missedLabel;

		private RadioButton runLaterRadio;

		private Label runLaterUnitLabel;

		private TimePicker runLaterPicker;
	}
}
