using System;
using System.Windows.Forms;

namespace BitCopy {
	/// <summary>Runs work from any thread on the UI thread of a control.</summary>
	internal static class UiDispatcher {
		/// <summary>Runs action on the control's thread and waits for it; on that thread it runs at once.</summary>
		internal static void RunOnUiThread(Control control, Action action) {
			if (control.InvokeRequired) {
				control.Invoke(action);
			} else {
				action();
			}
		}

		/// <summary>Queues action to run later on the control's thread and returns at once.</summary>
		internal static void RunOnUiThreadAsync(Control control, Action action) {
			control.BeginInvoke(action);
		}
	}
}
