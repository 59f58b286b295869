using App.Binding;
using Localization;

namespace Support
{
    /// <summary>
    /// A location bound to a volume, found again by the volume's id and name under whatever letter
    /// it is mounted.
    /// </summary>
    internal abstract class AutoEntry : CopyItem
    {
        private const string
            VolumeIdKey = "volumeId",
            VolumeNameKey = "volumeName",
            MountLetterKey = "mountLetter";

        /// <summary>
        /// The volume's id (serial number); 0 means none.
        /// </summary>
        internal uint VolumeId;

        /// <summary>
        /// The volume's name (label).
        /// </summary>
        internal string VolumeName = string.Empty;

        /// <summary>
        /// The letter the volume was last found under; 0 means none.
        /// </summary>
        internal char MountLetter;

        /// <summary>
        /// Free and total bytes of the volume, from the last record applied.
        /// </summary>
        internal long FreeBytes;

        internal long Size;

        internal AutoEntry() { }

        internal AutoEntry(string text) : base(text)
        {
            foreach (string part in text.Split(FieldSeparator))
            {
                string key, value;
                if (ConfigSerializer.GetKeyValue(part, out key, out value))
                {
                    if (key == VolumeIdKey)
                        VolumeId = uint.Parse(value);
                    else if (key == VolumeNameKey)
                        VolumeName = ConfigSerializer.UnSerializeField(value);
                    else if (key == MountLetterKey && value.Length > 0)
                        MountLetter = value[0];
                }
            }
        }

        /// <summary>
        /// A letter of 0 is not written.
        /// </summary>
        internal override string Serialize()
        {
            string result = base.Serialize() + FieldSeparator + BuildIdentity();
            if (MountLetter != 0)
                result += FieldSeparator + ConfigSerializer.Serialize(MountLetterKey, MountLetter);
            return result;
        }

        /// <summary>
        /// The pairs that tell which volume this is; equal for two entries of the same volume.
        /// </summary>
        internal virtual string BuildIdentity()
        {
            return ConfigSerializer.Serialize(VolumeIdKey, VolumeId)
                + FieldSeparator + ConfigSerializer.Serialize(VolumeNameKey, ConfigSerializer.SerializeField(VolumeName));
        }

        internal override bool IsSameItem(CopyItem item)
        {
            return base.IsSameItem(item) || (item != null && item.GetType() == GetType() && ((AutoEntry)item).BuildIdentity() == BuildIdentity());
        }

        /// <summary>
        /// A letter of 0 gives an empty root.
        /// </summary>
        internal override string DriveLetterText()
        {
            return (MountLetter == 0) ? string.Empty : string.Format(StringTable.DriveRootFormat(), MountLetter);
        }

        /// <summary>
        /// Takes the space of the record; no record leaves both at 0.
        /// </summary>
        internal void ApplyRecord(CopySetRecord record)
        {
            FreeBytes = (record != null) ? record.FreeBytes : 0;
            Size = (record != null) ? record.Size : 0;
        }

        internal override string FormatSize()
        {
            string unit;
            long magnitude;
            if (!BitCopy.Utilities.TryTranslateToSiFormatPart(Size, out unit, out magnitude))
                return string.Empty;
            return string.Format(StringTable.GetString363(), System.Math.Round((double)FreeBytes / magnitude), unit, System.Math.Round((double)Size / magnitude));
        }
    }
}
