using System;
using System.Windows.Forms;

namespace BitCopy {
	/// <summary>
	/// A dialog that can be sized only where its minimum and maximum size allow: while they give
	/// it one height, its top and bottom edges and corners do not offer to change the height.
	/// </summary>
	public class LimitSizingForm: BaseForm {

		private const int WM_NCHITTEST = 0x0084;
		private const int HTLEFT = 10;
		private const int HTRIGHT = 11;
		private const int HTTOP = 12;
		private const int HTTOPLEFT = 13;
		private const int HTTOPRIGHT = 14;
		private const int HTBOTTOM = 15;
		private const int HTBOTTOMLEFT = 16;
		private const int HTBOTTOMRIGHT = 17;
		private const int HTBORDER = 18;

		protected override void WndProc(ref Message m) {
			base.WndProc(ref m);
			// The hit test answer is changed after the base handler: an edge that would size the
			// height becomes a plain border, and a corner sizes the width only.
			if(m.Msg==WM_NCHITTEST && MinimumSize.Height==MaximumSize.Height && MinimumSize.Height>0) {
				switch((int)m.Result) {
					case HTTOP:
					case HTBOTTOM:
						m.Result=(IntPtr)HTBORDER;
						break;
					case HTTOPLEFT:
					case HTBOTTOMLEFT:
						m.Result=(IntPtr)HTLEFT;
						break;
					case HTTOPRIGHT:
					case HTBOTTOMRIGHT:
						m.Result=(IntPtr)HTRIGHT;
						break;
				}
			}
		}
	}
}
