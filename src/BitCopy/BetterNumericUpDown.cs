using System.Windows.Forms;

namespace BitCopy {
	/// <summary>
	/// The numeric up-down box the dialogs use for counts, limits and offsets.
	/// </summary>
	public class BetterNumericUpDown: NumericUpDown {
	}
}
