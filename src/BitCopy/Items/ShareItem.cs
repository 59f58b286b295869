/*
 * Represents a network share addressed by FilePath, together with the prefix of a stored
 * credential used to reach it. Refresh probes the path. When the path is unreachable and
 * AutoConnect is set, it asks CopyRegistry for a credential matching the path, connects with it
 * and probes once more. The text constructor reads the credential prefix and Serialize writes it
 * back in escaped form. BrowseCredential resolves the prefix against the registry on every read.
 */
namespace BitCopy.Items
{
	using Localization;
	using Support;
	using App.Binding;

	class ShareItem : PathTimeCheck
	{
		internal override string LabelText() => StringTable.ShareItemLabel();
		internal override string ToolTip() => StringTable.GetString2964();
		internal override string DisplayPath() => FilePath;
		internal override string FullPath() => FilePath;
		internal override string ShareKey() => FilePath + StringTable.ShareSuffix();
		internal override bool Refresh(bool reloadStore = true)
		{
			// The second probe runs only after TryConnect reports success; a missing credential or
			// a failed connect leaves IsAvailable false.
			if (!(IsAvailable = BitCopy.Utilities.IsPathAvailable(FilePath, -1)) && AutoConnect)
			{
				var group = CopyScheduler.CopyRegistry.FindCredentialFor(FilePath);
				if (group != null && group.TryConnect(false))
					IsAvailable = BitCopy.Utilities.IsPathAvailable(FilePath, -1);
			}

			return IsAvailable;
		}

		internal ShareItem() {}
		internal ShareItem(string text) : base(text)
		{
			foreach (var part in text.Split(FieldSeparator))
			{
				// Only the credential key is handled here, and its value is unescaped with
				// UnSerializeField to mirror the SerializeField call in Serialize.
				if (ConfigSerializer.GetKeyValue(part, out var key, out var value) && key == CredentialKey)
					credential = ConfigSerializer.UnSerializeField(value);
			}
		}

		private const string CredentialKey = "credential";

		/// <summary>
		/// The prefix of the credential picked for this share; empty when none is.
		/// </summary>
		private string credential = string.Empty;

		/// <summary>
		/// The stored credential with the picked prefix; null when none is picked or stored.
		/// </summary>
		internal CopyGroup2 BrowseCredential
		{
			get => CopyScheduler.CopyRegistry.FindCredentialByPrefix(credential);
			set => credential = (value != null) ? value.Prefix : string.Empty;
		}

		/// <summary>
		/// The credential pair is always appended, even when the prefix is empty, so it always
		/// follows the base fields.
		/// </summary>
		internal override string Serialize() => base.Serialize() + FieldSeparator + ConfigSerializer.Serialize(CredentialKey, ConfigSerializer.SerializeField(credential));

		internal override bool IsSameShare(CopyItem item)
		{
			if (!(item is ShareItem other))
				return false;

			// Trailing backslashes are ignored and case is folded, so \\srv\data\ and \\SRV\data
			// count as the same share.
			return (string.Compare(FilePath.TrimEnd(new char[] { '\\' }), other.FilePath.TrimEnd(new char[] { '\\' }), true) == 0);
		}
	}
}
