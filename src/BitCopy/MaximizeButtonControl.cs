using System;
using System.Drawing;
using System.Windows.Forms;

namespace BitCopy {
	/// <summary>
	/// A small button that switches between maximized and normal, like a window's maximize and
	/// restore button. It draws the matching symbol and raises ButtonClick after each switch.
	/// </summary>
	public class MaximizeButtonControl: UserControl {

		private Button button;
		private ToolTip toolTip;
		private bool maximized;
		private string maximizeToolTip = string.Empty;
		private string restoreToolTip = string.Empty;

		/// <summary>Raised after a click has switched the state.</summary>
		internal event EventHandler ButtonClick;

		public MaximizeButtonControl() {
			button=new Button();
			toolTip=new ToolTip();
			button.Dock=DockStyle.Fill;
			button.UseVisualStyleBackColor=true;
			button.Click+=Button_Click;
			button.Paint+=Button_Paint;
			Controls.Add(button);
		}

		/// <summary>True while the button is in the maximized state.</summary>
		internal bool IsMaximized() {
			return maximized;
		}

		/// <summary>
		/// Sets the tooltip shown in the normal state (the click maximizes) and in the maximized
		/// state (the click restores).
		/// </summary>
		internal void SetToolTips(string maximizeText, string restoreText) {
			maximizeToolTip=maximizeText;
			restoreToolTip=restoreText;
			UpdateToolTip();
		}

		/// <summary>Turns the button's tooltip on or off.</summary>
		internal void SetToolTipActive(bool active) {
			toolTip.Active=active;
		}

		private void UpdateToolTip() {
			toolTip.SetToolTip(button, maximized ? restoreToolTip : maximizeToolTip);
		}

		private void Button_Click(object sender, EventArgs e) {
			maximized=!maximized;
			UpdateToolTip();
			button.Invalidate();
			ButtonClick?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>
		/// Draws one frame to maximize, or two overlapping frames to restore, in the middle of the
		/// button.
		/// </summary>
		private void Button_Paint(object sender, PaintEventArgs e) {
			int side = Math.Max(4, Math.Min(button.Width, button.Height)/2-2);
			int left = (button.Width-side)/2;
			int top = (button.Height-side)/2;
			using(Pen pen = new Pen(button.Enabled ? button.ForeColor : SystemColors.GrayText)) {
				if(maximized) {
					int offset = side/4+1;
					Rectangle back = new Rectangle(left+offset, top, side-offset, side-offset);
					Rectangle front = new Rectangle(left, top+offset, side-offset, side-offset);
					e.Graphics.DrawRectangle(pen, back);
					e.Graphics.FillRectangle(SystemBrushes.Control, front);
					e.Graphics.DrawRectangle(pen, front);
					e.Graphics.DrawLine(pen, front.Left, front.Top+1, front.Right, front.Top+1);
				} else {
					Rectangle frame = new Rectangle(left, top, side, side);
					e.Graphics.DrawRectangle(pen, frame);
					e.Graphics.DrawLine(pen, frame.Left, frame.Top+1, frame.Right, frame.Top+1);
				}
			}
		}

		protected override void Dispose(bool disposing) {
			if(disposing)
				toolTip.Dispose();
			base.Dispose(disposing);
		}
	}
}
