using System.Windows.Forms;

namespace BitCopy {
	/// <summary>
	/// Base of the program's dialogs: shows messages about the input over the dialog.
	/// </summary>
	public class BaseForm: Form {

		/// <summary>
		/// Shows the message in a box titled like the dialog, then puts the focus on the control it
		/// is about, when one is given.
		/// </summary>
		protected void ShowError(string text, Control focusControl, MessageBoxIcon icon) {
			MessageBox.Show(this, text, Text, MessageBoxButtons.OK, icon);
			if(focusControl!=null)
				focusControl.Focus();
		}

		/// <summary>
		/// Shows the message like ShowError and keeps the dialog open: an OK button that was just
		/// clicked does not close it. Returns false, so a check can return its result directly.
		/// </summary>
		protected bool ShowMessage(string text, Control focusControl, MessageBoxIcon icon) {
			ShowError(text, focusControl, icon);
			DialogResult=DialogResult.None;
			return false;
		}
	}
}
