using System.Windows.Forms;
using Support;

namespace BitCopy {
	/// <summary>
	/// A drop-down list of the stored credentials to pick one for a network resource from. Its
	/// first entry is empty and stands for no credential.
	/// </summary>
	public class ResourceCredentialControl: ComboBox {

		public ResourceCredentialControl() {
			DropDownStyle=ComboBoxStyle.DropDownList;
			Format+=(sender, e) => {
				if(e.ListItem is CopyGroup2 credential)
					e.Value=credential.Prefix;
			};
		}

		/// <summary>The name of the resource the credential is picked for.</summary>
		internal string ResourceName { get; set; }

		/// <summary>The picked credential; null when none is.</summary>
		internal CopyGroup2 SelectedCredential {
			get => SelectedItem as CopyGroup2;
			set {
				refreshCredentials();
				PickCredential(value);
			}
		}

		/// <summary>
		/// Fills the list again from the stored credentials, keeping the picked one while it is
		/// still stored.
		/// </summary>
		internal void refreshCredentials() {
			CopyGroup2 selected = SelectedItem as CopyGroup2;
			BeginUpdate();
			Items.Clear();
			Items.Add(string.Empty);
			foreach(CopyGroup2 credential in CopyScheduler.CopyRegistry.Credentials)
				Items.Add(credential);
			EndUpdate();
			PickCredential(selected);
		}

		/// <summary>Picks the credential, or the empty entry when it is null or not listed.</summary>
		private void PickCredential(CopyGroup2 credential) {
			SelectedIndex=credential==null ? 0 : System.Math.Max(0, Items.IndexOf(credential));
		}
	}
}
