using System.Media;
using System.Windows.Forms;

namespace BitCopy {
	/// <summary>Questions in message boxes, messages in balloons, and the alert beep.</summary>
	internal static class DialogHelper {
		/// <summary>The balloon shown last; a new message replaces it.</summary>
		private static ToolTip balloon;

		/// <summary>
		/// Asks a yes/no question under the owner window's title; true when the answer is yes.
		/// defaultYes picks the button that Enter presses.
		/// </summary>
		internal static bool Confirm(Control owner, string text, bool defaultYes = true) {
			return MessageBox.Show(owner, text, owner.FindForm().Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question,
				defaultYes ? MessageBoxDefaultButton.Button1 : MessageBoxDefaultButton.Button2) == DialogResult.Yes;
		}

		/// <summary>Tells the user something is missing; true when the user asks to try again.</summary>
		internal static bool AskToRetry(Control owner, string title, string text) {
			return MessageBox.Show(owner, text, title, MessageBoxButtons.RetryCancel, MessageBoxIcon.Warning) == DialogResult.Retry;
		}

		/// <summary>
		/// Shows text in a balloon pointing at anchor, or at owner when anchor is null, with an
		/// error icon, or a warning icon when isWarning is set.
		/// </summary>
		internal static void ShowMessage(Control owner, string text, Control anchor, string title, bool isWarning) {
			Control target = anchor ?? owner;
			balloon?.Dispose();
			balloon = new ToolTip { IsBalloon = true, ToolTipTitle = title, ToolTipIcon = isWarning ? ToolTipIcon.Warning : ToolTipIcon.Error };
			balloon.Show(text, target, target.Width / 2, target.Height / 2, 5000);
		}

		/// <summary>Plays the alert sound for an action that could not be done.</summary>
		internal static void Beep(Control owner) {
			SystemSounds.Beep.Play();
		}
	}
}
