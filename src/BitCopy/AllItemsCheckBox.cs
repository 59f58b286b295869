using System;
using System.Windows.Forms;

namespace BitCopy {
	/// <summary>
	/// A three-state check box over a list of check items: it shows whether all, some or none of
	/// them are checked, and a click checks all of them, or unchecks all when all were checked.
	/// The list is reached only through the three delegates.
	/// </summary>
	public class AllItemsCheckBox: CheckBox {

		/// <summary>Returns how many items the list has.</summary>
		public delegate int ItemCountProvider();

		/// <summary>Returns how many items of the list are checked.</summary>
		public delegate int CheckedCountProvider();

		/// <summary>Checks or unchecks every item of the list.</summary>
		public delegate void RefreshHandler(bool check);

		internal ItemCountProvider GetItemCount;
		internal CheckedCountProvider GetCheckedCount;
		internal RefreshHandler SetAllChecked;

		/// <summary>Raised by RefreshState when asked to notify.</summary>
		internal event EventHandler<EventArgs> CheckedCountChanged;

		public AllItemsCheckBox() {
			// The state follows the list, so a click must not cycle it.
			AutoCheck=false;
		}

		/// <summary>
		/// Sets the check state from the counts: checked when every item is, unchecked when none
		/// is (or the list is empty), indeterminate otherwise. With notify, CheckedCountChanged is
		/// raised after.
		/// </summary>
		internal void RefreshState(bool notify) {
			int count = GetItemCount();
			int checkedCount = GetCheckedCount();
			if(checkedCount==0)
				CheckState=CheckState.Unchecked;
			else if(checkedCount>=count)
				CheckState=CheckState.Checked;
			else
				CheckState=CheckState.Indeterminate;
			if(notify)
				CheckedCountChanged?.Invoke(this,EventArgs.Empty);
		}

		protected override void OnClick(EventArgs e) {
			SetAllChecked(CheckState!=CheckState.Checked);
			RefreshState(true);
			base.OnClick(e);
		}
	}
}
