using System;
using System.Drawing;
using System.Windows.Forms;

namespace BitCopy {
	/// <summary>
	/// A find bar for a text box: a search box with buttons for the previous and next match and
	/// one that closes the bar. A match is selected in the searched box; case is ignored and the
	/// search wraps around the ends.
	/// </summary>
	public class FindBarControl: UserControl {

		/// <summary>Where a new search starts when nothing was found yet.</summary>
		internal enum DefaultPosition {
			Start,
			End
		}

		private TextBox findTextBox;
		private Button previousButton;
		private Button nextButton;
		private Button closeButton;
		private TextBoxBase textBoxToSearch;
		private EventHandler visibilityChanged;

		/// <summary>
		/// Where typing in the search box starts to look: the first match from the start, or the
		/// last one from the end.
		/// </summary>
		internal DefaultPosition DefaultCaretPosition = DefaultPosition.Start;

		public FindBarControl() {
			findTextBox=new TextBox();
			previousButton=new Button();
			nextButton=new Button();
			closeButton=new Button();
			foreach(Button button in new Button[] { closeButton, nextButton, previousButton }) {
				button.Dock=DockStyle.Right;
				button.Width=25;
				button.UseVisualStyleBackColor=true;
				button.Paint+=Button_Paint;
				Controls.Add(button);
			}
			findTextBox.Dock=DockStyle.Fill;
			Controls.Add(findTextBox);
			findTextBox.BringToFront();
			findTextBox.TextChanged+=FindTextBox_TextChanged;
			findTextBox.KeyDown+=FindTextBox_KeyDown;
			previousButton.Click+=(sender, e) => Find(false);
			nextButton.Click+=(sender, e) => Find(true);
			closeButton.Click+=(sender, e) => ToggleFindbarVisibility(false);
		}

		/// <summary>
		/// The box that is searched. Its selection stays visible while the search box has the
		/// focus, so a match can be seen.
		/// </summary>
		internal TextBoxBase TextBoxToSearch {
			get => textBoxToSearch;
			set {
				textBoxToSearch=value;
				textBoxToSearch.HideSelection=false;
			}
		}

		/// <summary>Adds a handler called whenever the bar is shown or hidden.</summary>
		internal void AddVisibilityHandler(EventHandler handler) {
			visibilityChanged+=handler;
		}

		/// <summary>
		/// Takes the searched box's font for the search box, and the height that font needs.
		/// </summary>
		internal void UpdateFindRelatedSettings() {
			if(textBoxToSearch!=null)
				findTextBox.Font=new Font(findTextBox.Font.FontFamily, textBoxToSearch.Font.Size);
			Height=findTextBox.PreferredHeight;
		}

		/// <summary>
		/// Shows the bar with the focus in the search box; with selectAll the search text is
		/// selected, so typing replaces it.
		/// </summary>
		internal void TakeMyFocus(bool selectAll) {
			ToggleFindbarVisibility(true);
			if(selectAll)
				findTextBox.SelectAll();
		}

		/// <summary>
		/// Shows the bar with the focus in the search box, or hides it and gives the focus back to
		/// the searched box.
		/// </summary>
		internal void ToggleFindbarVisibility(bool visible) {
			bool changed = Visible!=visible;
			Visible=visible;
			if(visible)
				findTextBox.Focus();
			else if(textBoxToSearch!=null)
				textBoxToSearch.Focus();
			if(changed)
				visibilityChanged?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>
		/// Handles the find keys pressed anywhere in the host form: Ctrl+F opens the bar, F3 finds
		/// the next match and Shift+F3 the previous one, Escape closes the bar.
		/// </summary>
		internal void OnControlKeyDown(KeyEventArgs e) {
			if(e.KeyCode==Keys.F && e.Modifiers==Keys.Control) {
				TakeMyFocus(true);
				e.Handled=true;
			} else if(e.KeyCode==Keys.F3) {
				Find(!e.Shift);
				e.Handled=true;
			} else if(e.KeyCode==Keys.Escape && Visible) {
				ToggleFindbarVisibility(false);
				e.Handled=true;
			}
		}

		private void FindTextBox_KeyDown(object sender, KeyEventArgs e) {
			if(e.KeyCode==Keys.Enter) {
				Find(!e.Shift);
				e.Handled=e.SuppressKeyPress=true;
			}
		}

		private void FindTextBox_TextChanged(object sender, EventArgs e) {
			if(textBoxToSearch==null || findTextBox.TextLength==0)
				return;
			string text = textBoxToSearch.Text;
			int index = DefaultCaretPosition==DefaultPosition.Start
				? text.IndexOf(findTextBox.Text, StringComparison.CurrentCultureIgnoreCase)
				: text.LastIndexOf(findTextBox.Text, StringComparison.CurrentCultureIgnoreCase);
			SelectMatch(index);
		}

		/// <summary>
		/// Selects the next match after the selection, or the previous one before it, wrapping
		/// around the ends of the text.
		/// </summary>
		private void Find(bool forward) {
			if(textBoxToSearch==null || findTextBox.TextLength==0)
				return;
			string text = textBoxToSearch.Text;
			string what = findTextBox.Text;
			int index;
			if(forward) {
				int start = Math.Min(textBoxToSearch.SelectionStart+textBoxToSearch.SelectionLength, text.Length);
				index=text.IndexOf(what, start, StringComparison.CurrentCultureIgnoreCase);
				if(index<0)
					index=text.IndexOf(what, StringComparison.CurrentCultureIgnoreCase);
			} else {
				int start = textBoxToSearch.SelectionStart-1;
				index=start<0 ? -1 : text.LastIndexOf(what, start, StringComparison.CurrentCultureIgnoreCase);
				if(index<0)
					index=text.LastIndexOf(what, StringComparison.CurrentCultureIgnoreCase);
			}
			SelectMatch(index);
		}

		private void SelectMatch(int index) {
			if(index<0)
				return;
			textBoxToSearch.Select(index, findTextBox.TextLength);
			textBoxToSearch.ScrollToCaret();
		}

		/// <summary>
		/// Draws the buttons' symbols: an upward and a downward triangle, and a cross.
		/// </summary>
		private void Button_Paint(object sender, PaintEventArgs e) {
			Button button = (Button)sender;
			int size = Math.Max(4, Math.Min(button.Width, button.Height)/3);
			int x = button.Width/2;
			int y = button.Height/2;
			Color color = button.Enabled ? button.ForeColor : SystemColors.GrayText;
			if(button==closeButton) {
				using(Pen pen = new Pen(color, 2)) {
					e.Graphics.DrawLine(pen, x-size/2, y-size/2, x+size/2, y+size/2);
					e.Graphics.DrawLine(pen, x-size/2, y+size/2, x+size/2, y-size/2);
				}
			} else {
				int tip = button==previousButton ? -size/2 : size/2;
				Point[] triangle = { new Point(x-size/2, y-tip), new Point(x+size/2, y-tip), new Point(x, y+tip) };
				using(Brush brush = new SolidBrush(color))
					e.Graphics.FillPolygon(brush, triangle);
			}
		}
	}
}
