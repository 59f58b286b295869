/*
 * Models a drive entry that is found in CopySetStore by FilePath, and remembers its letter and
 * Hide flag. The text constructor reads the letter and Hide from the serialized fields.
 * UpdateFromStore then replaces the letter with the one the store currently reports and reads the
 * drive root's creation time. Serialize writes the letter and Hide back after the base fields.
 * Refresh updates availability from the store.
 */
namespace BitCopy.Items
{
	using Localization;
	using Support;
	using App.Binding;

	partial class DriveItem : PathTimeCheck
	{
		internal override string LabelText() => StringTable.DriveItemLabel();
		/// <summary>
		/// DriveLetter 0 means no letter is known and gives empty text; any other letter is
		/// formatted into DriveRootFormat.
		/// </summary>
		internal override string DriveLetterText() => (DriveLetter == 0) ? string.Empty : string.Format(StringTable.DriveRootFormat(), DriveLetter);
		internal override string ToolTip() => StringTable.GetString2962();

		internal override string DisplayPath() => (DriveLetter == 0) ? string.Empty : string.Format(StringTable.GetString2963(), FilePath, DriveLetter);

		internal override bool Refresh(bool reloadStore = true)
		{
			if (reloadStore)
				CopySetStore.RefreshDrives();

			var record = CopySetStore.Find(FilePath);
			if (IsAvailable = (record != null))
				DriveLetter = record.DriveLetter();

			return IsAvailable;
		}

		internal DriveItem() {}
		internal DriveItem(string text) : base(text)
		{
			foreach (var part in text.Split(FieldSeparator))
			{
				// Only the first character of the value is kept, upper-cased, so a stored "e:"
				// becomes 'E'.
				if (ConfigSerializer.GetKeyValue(part, out var key, out var value) && key == StringTable.DriveLetterKey() && value.Length > 0)
					DriveLetter = char.ToUpperInvariant(value[0]);
				if (key == HideKey)
					Hide = bool.Parse(value);
			}

			UpdateFromStore();
		}

		private void UpdateFromStore()
		{
			// this'll deal with if we mount this copy set as a different drive, and just need to update our info...
			try
			{
				var record = CopySetStore.Find(FilePath);
				if (record != null)
				{
					DriveLetter = record.DriveLetter();
					CreationTime = System.IO.File.GetCreationTime(DriveLetterText());
				}
			}
			catch (System.Exception)
			{

			}
		}

		/// <summary>
		/// The letter pair is left out when DriveLetter is 0, and Hide is always written last. A
		/// letterless drive therefore yields the base fields, a separator and the Hide pair.
		/// </summary>
		internal override string Serialize()
		{
			var result = base.Serialize();
			if (!TextHelper.IsNullOrEmpty(result))
				result += FieldSeparator;
			
			if (DriveLetter != 0)
				result += ConfigSerializer.Serialize(StringTable.DriveLetterKey(), DriveLetter) + FieldSeparator;
			result += ConfigSerializer.Serialize(HideKey, Hide);

			return result;
		}

		internal override bool IsSameDrive(CopyItem item)
		{
			if (!(item is DriveItem other))
				return false;

			// Letters and paths compare case-insensitively, so 'e' with C:\Data matches 'E' with
			// c:\data.
			return (char.ToLower(DriveLetter) == char.ToLower(other.DriveLetter) && (string.Compare(FilePath, other.FilePath, true) == 0));
		}
	}
}
