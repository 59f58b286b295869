using System;
using System.Drawing;
using System.Windows.Forms;

namespace BitCopy {
	/// <summary>
	/// A button that opens a drop-down menu under itself. The menu items are added by text, and each
	/// can carry a tooltip and a click handler.
	/// </summary>
	public class MenuButtonControl: UserControl {

		private Button button;
		private ContextMenuStrip menu;

		public MenuButtonControl() {
			button=new Button();
			menu=new ContextMenuStrip();
			menu.ShowItemToolTips=true;
			button.AutoSize=true;
			button.Dock=DockStyle.Fill;
			button.UseVisualStyleBackColor=true;
			button.Click+=Button_Click;
			Controls.Add(button);
		}

		/// <summary>The text on the button.</summary>
		internal string MenuButtonText {
			get => button.Text;
			set => button.Text=value;
		}

		/// <summary>The background color of the drop-down menu.</summary>
		internal Color DropDownColor {
			get => menu.BackColor;
			set => menu.BackColor=value;
		}

		/// <summary>Removes every item and separator from the menu.</summary>
		internal void ClearItems() {
			menu.Items.Clear();
		}

		/// <summary>
		/// Adds an item with the text, tooltip (none when empty) and click handler; the name, when
		/// given, becomes the item's Name.
		/// </summary>
		internal void AddItem(string text, string toolTip, EventHandler handler, string name = null) {
			ToolStripMenuItem item = new ToolStripMenuItem(text, null, handler);
			item.ToolTipText=toolTip;
			if(name!=null)
				item.Name=name;
			menu.Items.Add(item);
		}

		/// <summary>Adds a separator line after the items added so far.</summary>
		internal void AddSeparator() {
			menu.Items.Add(new ToolStripSeparator());
		}

		/// <summary>Enables or disables every item with the given text.</summary>
		internal void SetItemEnabled(string text, bool enabled) {
			foreach(ToolStripItem item in menu.Items) {
				if(item is ToolStripMenuItem && item.Text==text)
					item.Enabled=enabled;
			}
		}

		/// <summary>
		/// Gives the button the tooltip text, since the button covers the whole control and the
		/// control's own tooltip would never show.
		/// </summary>
		internal void SetToolTip(ToolTip toolTip, string text) {
			toolTip.SetToolTip(button, text);
		}

		private void Button_Click(object sender, EventArgs e) {
			menu.Show(button, new Point(0, button.Height));
		}

		protected override void Dispose(bool disposing) {
			if(disposing)
				menu.Dispose();
			base.Dispose(disposing);
		}
	}
}
