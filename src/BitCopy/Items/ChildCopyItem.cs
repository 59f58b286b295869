/*
 * Models a copy item for a path within a volume and keeps it as a key/value identity string. The
 * text constructor reads IsFile and SubPath from the separator-split fields after the base has
 * read its own. It then looks the path up in CopySetStore by SubPath and VolumeId to learn the
 * current mount letter. BuildIdentity writes the same two keys back so the string parses again.
 * Refresh repeats the lookup, optionally reloading drives first, and updates availability and the
 * mount letter.
 */
namespace BitCopy.Items
{
	using Localization;
	using Support;
	using App.Binding;

	partial class ChildCopyItem : AutoEntry
	{
		internal override string LabelText() => StringTable.ChildItemLabel();

		internal override string ToolTip() => IsFile ? StringTable.GetString2957() : StringTable.GetString2956();

		/// <summary>
		/// An empty SubPath shows the drive letter text plus the root suffix in place of an empty
		/// path.
		/// </summary>
		internal override string DisplayPath() => TextHelper.IsNullOrEmpty(SubPath) ? DriveLetterText() + StringTable.RootSuffix() : SubPath ?? StringTable.GetString10();

		internal override bool IsDirectory() => !IsFile;

		internal ChildCopyItem() => SubPath = string.Empty;
		internal ChildCopyItem(string text) : base(text)
		{
			SubPath = string.Empty;

			foreach (var part in text.Split(FieldSeparator))
			{
				if (ConfigSerializer.GetKeyValue(part, out var key, out var value))
				{
					if (key == StringTable.GetString2958())
						IsFile = bool.Parse(value);
					else if (key == StringTable.GetString2959())
						SubPath = value;
				}
			}

			if (!TextHelper.IsNullOrEmpty(SubPath))
			{
				var record = CopySetStore.Find(SubPath, VolumeId);
				if (record != null)
					MountLetter = record.DriveLetter();
			}
		}
		
		internal override string BuildIdentity()
		{
			var result = base.BuildIdentity();
			if (!TextHelper.IsNullOrEmpty(result))
				result += FieldSeparator;

			result += ConfigSerializer.Serialize(StringTable.GetString2958(), IsFile);
			result += FieldSeparator + ConfigSerializer.Serialize(StringTable.GetString2959(), SubPath);

			return result;
		}

		internal override bool Refresh(bool reloadStore = true)
		{
			if (reloadStore)
				CopySetStore.RefreshDrives();

			var record = CopySetStore.Find(SubPath, VolumeId);
			if (IsAvailable = (record != null))
				MountLetter = record.DriveLetter();

			// ApplyRecord runs even when no record was found, so it receives null in that case.
			ApplyRecord(record);

			return IsAvailable;
		}
	}
}
