/*
 * Fills an owner-drawn list with a Color value for every named color that is neither a system
 * color nor fully transparent, painting a swatch and the name on each row. The caller calls
 * load_ColorDialog before showing the dialog and FetchColor after it closes. OK, Enter, or a
 * double-click on a selected row closes the dialog with OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Localization;

namespace BitCopy {
	/// <summary>
	/// Lets the user pick one of the named (web) colors from a list that shows each color beside
	/// its name.
	/// </summary>
	public class NamedColorDialog: Form {

		private ListBox colorList;
		private Button okButton;
		private Button cancelButton;
		/// <summary>
		/// Kept so FetchColor can return the caller's color when nothing in the list is selected.
		/// </summary>
		private Color loadedColor;

		public NamedColorDialog() {
			colorList=new ListBox();
			okButton=new Button();
			cancelButton=new Button();
			SuspendLayout();

			colorList.Anchor=AnchorStyles.Top|AnchorStyles.Bottom|AnchorStyles.Left|AnchorStyles.Right;
			// The list holds Color values, not strings, so ColorList_DrawItem paints every row.
			colorList.DrawMode=DrawMode.OwnerDrawFixed;
			colorList.IntegralHeight=false;
			colorList.Location=new Point(12, 12);
			colorList.Size=new Size(220, 300);
			colorList.TabIndex=0;
			colorList.DrawItem+=ColorList_DrawItem;
			colorList.DoubleClick+=ColorList_DoubleClick;

			okButton.Anchor=AnchorStyles.Bottom|AnchorStyles.Right;
			okButton.DialogResult=DialogResult.OK;
			okButton.Location=new Point(76, 322);
			okButton.Size=new Size(75, 23);
			okButton.TabIndex=1;
			okButton.Text=StringTable.OkButtonText();
			okButton.UseVisualStyleBackColor=true;

			cancelButton.Anchor=AnchorStyles.Bottom|AnchorStyles.Right;
			cancelButton.DialogResult=DialogResult.Cancel;
			cancelButton.Location=new Point(157, 322);
			cancelButton.Size=new Size(75, 23);
			cancelButton.TabIndex=2;
			cancelButton.Text=StringTable.CancelButtonText();
			cancelButton.UseVisualStyleBackColor=true;

			AcceptButton=okButton;
			CancelButton=cancelButton;
			AutoScaleDimensions=new SizeF(6f, 13f);
			AutoScaleMode=AutoScaleMode.Font;
			ClientSize=new Size(244, 357);
			Controls.Add(colorList);
			Controls.Add(okButton);
			Controls.Add(cancelButton);
			MaximizeBox=false;
			MinimizeBox=false;
			MinimumSize=new Size(200, 200);
			ShowInTaskbar=false;
			StartPosition=FormStartPosition.CenterParent;
			Text=StringTable.GetString326();
			ResumeLayout(false);
		}

		/// <summary>
		/// Fills the list with the named colors and selects the one equal to the given color, if
		/// any.
		/// </summary>
		internal void load_ColorDialog(Color color) {
			loadedColor=color;
			colorList.BeginUpdate();
			// Clearing first keeps repeated calls from listing each color twice.
			colorList.Items.Clear();
			foreach(KnownColor known in Enum.GetValues(typeof(KnownColor))) {
				Color named = Color.FromKnownColor(known);
				// Skips system colors and any color with zero alpha, such as Transparent.
				if(named.IsSystemColor || named.A==0)
					continue;
				int index = colorList.Items.Add(named);
				// Colors are compared by ARGB, so a color built from plain components still
				// matches its named twin. The SelectedIndex check keeps the first match when two
				// names share a value.
				if(colorList.SelectedIndex<0 && named.ToArgb()==color.ToArgb())
					colorList.SelectedIndex=index;
			}
			colorList.EndUpdate();
		}

		/// <summary>The selected color, or the loaded one when none is selected.</summary>
		internal Color FetchColor() {
			return colorList.SelectedItem is Color color ? color : loadedColor;
		}

		private void ColorList_DrawItem(object sender, DrawItemEventArgs e) {
			e.DrawBackground();
			if(e.Index>=0) {
				Color color = (Color)colorList.Items[e.Index];
				// A 24-pixel-wide swatch inset 2 pixels; for a 13-pixel row it is 24 by 9, and the
				// name starts 4 pixels to its right.
				Rectangle swatch = new Rectangle(e.Bounds.Left+2, e.Bounds.Top+2, 24, e.Bounds.Height-4);
				using(Brush brush = new SolidBrush(color))
					e.Graphics.FillRectangle(brush, swatch);
				e.Graphics.DrawRectangle(Pens.Black, swatch);
				TextRenderer.DrawText(e.Graphics, color.Name, e.Font,
					new Rectangle(swatch.Right+4, e.Bounds.Top, e.Bounds.Width-swatch.Right-4, e.Bounds.Height),
					e.ForeColor, TextFormatFlags.VerticalCenter|TextFormatFlags.Left);
			}
			e.DrawFocusRectangle();
		}

		private void ColorList_DoubleClick(object sender, EventArgs e) {
			// Setting DialogResult closes the modal dialog; a double-click with nothing selected
			// is ignored.
			if(colorList.SelectedIndex>=0)
				DialogResult=DialogResult.OK;
		}
	}
}
