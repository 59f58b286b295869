/*
 * Turns a TreeView into a fully owner-drawn tree with a custom selection color. It also intercepts
 * the reflected custom-draw notification so that exceptions raised while the base class handles it
 * are dropped.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace BitCopy {
	public class BetterTreeView: TreeView {

		private Brush selectionBrush;
		private const int OCM_BASE = 0x2000;
		private const int WM_NOTIFY = 0x004E;

		public BetterTreeView() : base() {
			this.DrawMode=TreeViewDrawMode.OwnerDrawAll;
			// The brush is owned by this control and released in Dispose.
			selectionBrush=new SolidBrush(Color.Orchid);
		}

		protected override void OnDrawNode(DrawTreeNodeEventArgs e) {
			// Skips drawing for nodes without a handle or graphics, for hidden nodes, and for
			// children of collapsed parents.
			if(e==null || e.Node==null || e.Node.Handle==IntPtr.Zero ||
			   e.Graphics==null || e.Node.IsVisible==false || (
				   e.Node.Parent!=null && e.Node.Parent.IsExpanded==false
			   )
			   ) return;
			bool NotFocused = e.Node.TreeView.Focused==false;

			bool selected = (e.State & TreeNodeStates.Selected)==TreeNodeStates.Selected;
			// With OwnerDrawAll only selected rows get a background. The focused tree uses the
			// Orchid brush and the unfocused tree uses the system highlight.
			if(selected)
				e.Graphics.FillRectangle(
					NotFocused ? SystemBrushes.Highlight : selectionBrush,
					e.Bounds);

			// Falls back to the tree's font when the node has none, and uses highlight text color
			// on selected rows.
			TextRenderer.DrawText(e.Graphics,e.Node.Text,
					  e.Node.NodeFont??e.Node.TreeView.Font,
					  e.Bounds,
					  selected? SystemColors.HighlightText : e.Node.ForeColor,
					  TextFormatFlags.VerticalCenter
					  );
		}
		protected override void Dispose(bool disposing) {
			// Runs regardless of the disposing flag; nulling the field makes a second Dispose skip
			// it.
			if(selectionBrush!=null) {
				selectionBrush.Dispose();
				selectionBrush=null;
			}
			base.Dispose(disposing);
		}

		#region OOM
		protected override void WndProc(ref Message m) {
			bool opt=false;
			if(m.Msg==OCM_BASE+WM_NOTIFY) { // 8270
				NotifyHeader tv_info=(NotifyHeader)Marshal.PtrToStructure(m.LParam,typeof(NotifyHeader));
				// unchecked wraps the unsigned code into the signed Code field, so 4294967284
				// compares as -12.
				if(tv_info.Code==unchecked((int)NotifyCode.CustomDraw)) {
					try {
						base.WndProc(ref m);// shush
					} catch(Exception) {
					}
					// Marks the message as handled so it is not passed to the base class a second
					// time below.
					opt=true;
				}
			}
			if(!opt)
				base.WndProc(ref m);
		}
		/// <summary>
		/// Mirrors the fixed header at the start of every notify message, read from LParam.
		/// </summary>
		private struct NotifyHeader {
			public IntPtr HwndFrom;
			public IntPtr IdFrom;
			public int Code;
		}
		private enum MessageId: int {
			WmNotify = 78
		}
		private enum NotifyCode: uint {
			None = 0U,
			Click = 4294967294U,
			CustomDraw = 4294967284U,
			DoubleClick = 4294967293U,
			KillFocus = 4294967288U,
			RightClick = 4294967291U,
			RightDoubleClick = 4294967290U,
			ReturnKey = 4294967292U,
			ReleasedCapture = 4294967279U,
			SetFocus = 4294967289U
		}
		#endregion
	}
}
