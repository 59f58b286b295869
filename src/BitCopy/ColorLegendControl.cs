/*
 * Shows a bordered color swatch with a label for one ColorSetting and lets the user change its
 * color. BindLegend copies the setting's color and label in. Double-click or the context menu then
 * sets the color from a named-color dialog, the standard color dialog, the setting's reset value,
 * or the system control color. These changes live only in the label's BackColor until
 * ApplyLegendColor writes them back to the setting.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using App.Binding;
using Localization;
using Support;

namespace BitCopy {
	public class ColorLegendControl: UserControl {
		/// <summary>
		/// Null until BindLegend runs. ApplyLegendColor, ResetLegendColor and the Reset menu item
		/// all read it, so binding must come first.
		/// </summary>
		internal ColorSetting legend;

		private System.ComponentModel.IContainer components;
		private Label labelControl;
		private ToolTip tipToolTip;
		private ContextMenuStrip contextMenuStrip;
		private ToolStripMenuItem colorLabelUnnamedToolStripMenuItem;
		private ToolStripMenuItem colorlabelReset;
		private ToolStripMenuItem colorLabelDefaultToolStripMenuItem;
		private ColorDialog colorDialog;
		private ToolStripMenuItem colorLabelNamedToolStripMenuItem;

		public ColorLegendControl() : base() {
			InitializeComponent();
		}

		/// <summary>
		/// Copies the shown color into Value and returns true only when the two differed,
		/// so the caller knows whether anything changed.
		/// </summary>
		internal bool ApplyLegendColor() {
			bool opt=false;
			if(legend.Value!=LegendColor) {
				legend.Value=LegendColor;
				opt=true;
			}
			return opt;
		}

		[System.ComponentModel.Category("Legend")]
		[System.ComponentModel.Browsable(true)]
		public System.Drawing.Color LegendColor {
			// The label's background is the only place the pending color is kept.
			get => labelControl.BackColor;
			set => labelControl.BackColor=value;
		}

		[System.ComponentModel.Category("Legend")]
		[System.ComponentModel.Browsable(true)]
		public string LegendText {
			get => labelControl.Text;
			set => labelControl.Text=value;
		}

		[System.ComponentModel.Category("Legend")]
		[System.ComponentModel.Browsable(true)]
		public ContentAlignment TextAlign {
			get => labelControl.TextAlign;
			set => labelControl.TextAlign=value;
		}

		protected override void OnLoad(EventArgs e) {
			base.OnLoad(e);
			// Menu handlers are attached at load time, not in InitializeComponent.
			colorLabelUnnamedToolStripMenuItem.Click+=setByClicking_unnamedMenuItem;
			colorlabelReset.Click+=setByClicking_Reset;
			colorLabelDefaultToolStripMenuItem.Click+=setByClicking_Default;
			colorLabelNamedToolStripMenuItem.Click+=setByClicking_namedMenuItem;
		}

		internal void BindLegend(ColorSetting new_label) {
			legend=new_label;
			string tip=legend.ToolTip;
			// If the setting has no tooltip, only the fixed hint is shown; otherwise the hint goes
			// on a new line after it.
			if(!TextHelper.IsNullOrWhiteSpace(tip))
				tip+=Environment.NewLine;
			tip+=StringTable.GetString321();
			this.tipToolTip.SetToolTip(this.labelControl,tip);

			if(legend!=null) {
				LegendColor=legend.Value;
				LegendText=legend.Label;
			}
			RefreshTooltipState();
		}
		internal void ResetLegendColor() {
			LegendColor=legend.ResetValue;
		}

		// events
		private void labelControl_DoubleClick(object sender,EventArgs e) {
			setByClicking_namedMenuItem();
		}
		private void setByClicking_unnamedMenuItem(object sender,EventArgs e) {
			setByClicking_unnamedMenuItem();
		}
		private void setByClicking_Reset(object sender,EventArgs e) {
			LegendColor=legend.ResetValue;
		}
		private void setByClicking_Default(
			object sender,EventArgs e
			) {
			// Uses the system control color, which is not the same as the setting's reset value.
			LegendColor=SystemColors.Control;
		}

		private void setByClicking_unnamedMenuItem() {
			// Seeds the dialog with the current color, so cancelling leaves the swatch unchanged.
			colorDialog.Color=LegendColor;
			if(colorDialog.ShowDialog(this.FindForm())==DialogResult.OK)
				LegendColor=colorDialog.Color;
		}
		private void setByClicking_namedMenuItem(object sender,EventArgs e) {
			setByClicking_namedMenuItem();
		}
		private void setByClicking_namedMenuItem() {
			// A new dialog is built on each use and seeded with the current color; the color is
			// read back only on OK.
			var popup = new NamedColorDialog();
			popup.load_ColorDialog(LegendColor);
			if(popup.ShowDialog(this.FindForm())==DialogResult.OK)
				LegendColor=popup.FetchColor();
		}

		internal void RefreshTooltipState() {
			// Tooltips follow the same tray-notification setting that AdBarControl uses.
			tipToolTip.Active=CopyScheduler.Config.ShowTrayNotifications;
		}

		protected override void Dispose(bool disposing) {
			if(disposing && components!=null)
				components.Dispose();
			base.Dispose(disposing);
		}

		private void InitializeComponent() {
			this.components=new System.ComponentModel.Container();
			this.labelControl=new Label();
			this.contextMenuStrip=new ContextMenuStrip(this.components);
			this.colorLabelNamedToolStripMenuItem=new ToolStripMenuItem();
			this.colorLabelUnnamedToolStripMenuItem=new ToolStripMenuItem();
			this.colorlabelReset=new ToolStripMenuItem();
			this.colorLabelDefaultToolStripMenuItem=new ToolStripMenuItem();
			this.tipToolTip=new ToolTip(this.components);
			this.colorDialog=new ColorDialog();
			this.contextMenuStrip.SuspendLayout();
			this.SuspendLayout();
			// labelControl
			this.labelControl.BorderStyle=BorderStyle.FixedSingle;
			this.labelControl.ContextMenuStrip=this.contextMenuStrip;
			this.labelControl.Dock=DockStyle.Fill;
			this.labelControl.Location=new Point(0,0);
			this.labelControl.Name=StringTable.GetString322();
			this.labelControl.Size=new Size(80,21);
			this.labelControl.TabIndex=0;
			this.labelControl.Text=StringTable.GetString323();
			this.labelControl.TextAlign=ContentAlignment.MiddleCenter;
			this.labelControl.DoubleClick+=new EventHandler(this.labelControl_DoubleClick);
			// contextMenuStrip
			this.contextMenuStrip.Items.AddRange(new ToolStripItem[] {
				this.colorLabelNamedToolStripMenuItem,
				this.colorLabelUnnamedToolStripMenuItem,
				this.colorlabelReset,
				this.colorLabelDefaultToolStripMenuItem});
			this.contextMenuStrip.Name=StringTable.GetString324();
			this.contextMenuStrip.ShowImageMargin=false;
			this.contextMenuStrip.Size=new Size(151,92);
			// colorLabelNamedToolStripMenuItem
			this.colorLabelNamedToolStripMenuItem.Name=StringTable.GetString325();
			this.colorLabelNamedToolStripMenuItem.Size=new Size(150,22);
			this.colorLabelNamedToolStripMenuItem.Text=StringTable.GetString326();
			// colorLabelUnnamedToolStripMenuItem
			this.colorLabelUnnamedToolStripMenuItem.Name=StringTable.GetString327();
			this.colorLabelUnnamedToolStripMenuItem.Size=new Size(150,22);
			this.colorLabelUnnamedToolStripMenuItem.Text=StringTable.GetString328();
			// colorlabelReset
			this.colorlabelReset.Name=StringTable.GetString329();
			this.colorlabelReset.Size=new Size(150,22);
			this.colorlabelReset.Text=StringTable.GetString330();
			// colorLabelDefaultToolStripMenuItem
			this.colorLabelDefaultToolStripMenuItem.Name=StringTable.GetString331();
			this.colorLabelDefaultToolStripMenuItem.Size=new Size(150,22);
			this.colorLabelDefaultToolStripMenuItem.Text=StringTable.GetString332();
			// colorDialog
			this.colorDialog.AnyColor=true;
			this.colorDialog.FullOpen=true;
			this.colorDialog.ShowHelp=true;
			// ColorLegendControl
			this.AutoScaleDimensions=new SizeF(6F,13F);
			this.AutoScaleMode=AutoScaleMode.Font;
			this.Controls.Add(this.labelControl);
			this.Name=StringTable.GetString333();
			this.Size=new Size(80,21);
			this.contextMenuStrip.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
