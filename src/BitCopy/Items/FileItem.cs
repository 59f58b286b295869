/*
 * Represents a whole volume, identified by VolumeId or, as a fallback, by VolumeName. Construction
 * parses the base fields, then ResolveRecord looks the volume up to set the mount letter and
 * creation time. It tries the id first when the id is non-zero, then the name, and ignores any
 * exception so the entry still loads. Refresh looks up by id only and passes the record, which may
 * be null, to ApplyRecord.
 */
namespace BitCopy.Items
{
	using Localization;
	using Support;
	using App.Binding;

	class FileItem : AutoEntry
	{
		internal override string LabelText() => StringTable.FileItemLabel();

		internal override string ToolTip() => StringTable.GetString2954();

		/// <summary>
		/// An empty VolumeName shows the numeric VolumeId through a format string instead.
		/// </summary>
		internal override string DisplayPath() => TextHelper.IsNullOrEmpty(VolumeName) ? string.Format(StringTable.GetString2955(), VolumeId) : VolumeName ?? StringTable.GetString10();

		internal override bool IsDirectory() => false;

		internal override bool Refresh(bool reloadStore = true)
		{
			if (reloadStore)
				CopySetStore.RefreshDrives();

			var record = CopySetStore.Find(VolumeId);
			if (IsAvailable = (record != null))
				MountLetter = record.DriveLetter();

			ApplyRecord(record);

			return IsAvailable;
		}

		internal FileItem() {}
		internal FileItem(string text) : base(text)
		{
			ResolveRecord();
		}

		internal override string BuildIdentity() => base.BuildIdentity();

		private void ResolveRecord()
		{
			try
			{
				CopySetRecord record = null;
				if (VolumeId != 0u)
					record = CopySetStore.Find(VolumeId);

				if (record == null && !TextHelper.IsNullOrEmpty(VolumeName))
					record = CopySetStore.FindByName(VolumeName);

				if (record != null)
				{
					MountLetter = record.DriveLetter();
					CreationTime = System.IO.File.GetCreationTime(DriveLetterText());
				}
			}
			catch (System.Exception)
			{
			}
		}
	}
}
