using System.Windows.Forms;

namespace BitCopy {
	/// <summary>
	/// The label the dialogs use for texts that change while they are open, such as paths and
	/// summaries.
	/// </summary>
	public class StableLabel: Label {
	}
}
