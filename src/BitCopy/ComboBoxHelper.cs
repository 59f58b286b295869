using System;
using System.Windows.Forms;

namespace BitCopy {
	/// <summary>Helpers for combo boxes.</summary>
	internal static class ComboBoxHelper {
		/// <summary>
		/// Widens the drop-down list so the longest item shows in full; it is never narrower than
		/// the box. Room for the scroll bar is added when the list scrolls.
		/// </summary>
		internal static void FitDropDownWidth(ComboBox comboBox) {
			int width = comboBox.Width;
			foreach (object item in comboBox.Items) {
				width = Math.Max(width, TextRenderer.MeasureText(comboBox.GetItemText(item), comboBox.Font).Width);
			}
			if (comboBox.Items.Count > comboBox.MaxDropDownItems) {
				width += SystemInformation.VerticalScrollBarWidth;
			}
			comboBox.DropDownWidth = width;
		}
	}
}
