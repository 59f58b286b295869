using System.Windows.Forms;

namespace BitCopy {
	/// <summary>Helpers for list controls.</summary>
	internal static class ListHelper {
		/// <summary>Ticks or clears every item of the list.</summary>
		internal static void SetAllChecked(CheckedListBox list, bool state) {
			for (int i = 0; i < list.Items.Count; i++) {
				list.SetItemChecked(i, state);
			}
		}
	}
}
