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
		internal override string ShareKey() => FilePath + StringTable.ShareSuffix();
		internal override bool Refresh(bool reloadStore = true)
		{
			// The assignment records the first check. A reconnect is tried only for an unavailable
			// share that has AutoConnect set, and then availability is checked again.
			if (!(IsAvailable = BitCopy.Utilities.IsPathAvailable(FilePath, -1)) && AutoConnect)
			{
				var group = CopyScheduler.CopyRegistry.FindByPath(FilePath);
				if (group != null && group.Connect(false))
					IsAvailable = BitCopy.Utilities.IsPathAvailable(FilePath, -1);
			}

			return IsAvailable;
		}

		internal ShareItem() {}
		internal ShareItem(string text) : base(text) { }

		internal override bool IsSameShare(CopyItem item)
		{
			if (!(item is ShareItem other))
				return false;

			// Trailing backslashes are trimmed and the compare ignores case, so a share path with
			// and without a trailing backslash counts as the same share.
			return (string.Compare(FilePath.TrimEnd(new char[] { '\\' }), other.FilePath.TrimEnd(new char[] { '\\' }), true) == 0);
		}
	}
}
