using System.IO;
using App.Binding;

namespace Support
{
    /// <summary>
    /// One drive or volume of this machine, as the framework reports it. A volume without a drive
    /// letter (a mount point) is known by its folder, SubPath.
    /// </summary>
    internal class CopySetRecord
    {
        internal string RootPath;

        /// <summary>
        /// The folder the volume is mounted on; empty for a volume with a drive letter.
        /// </summary>
        internal string SubPath;

        /// <summary>
        /// The volume's serial number; 0, as the framework does not report it.
        /// </summary>
        internal uint VolumeId;

        internal string VolumeName = string.Empty;

        internal long Size;

        internal long FreeBytes;

        private readonly DriveType driveType;

        internal CopySetRecord(DriveInfo drive)
        {
            RootPath = drive.Name;
            driveType = drive.DriveType;
            SubPath = HasDriveLetter() ? string.Empty : RootPath;
            // Name and space can only be read while the drive is ready.
            if (drive.IsReady)
            {
                VolumeName = drive.VolumeLabel;
                Size = drive.TotalSize;
                FreeBytes = drive.AvailableFreeSpace;
            }
        }

        /// <summary>
        /// The first character of the root, upper-cased: the letter of "C:\", or '/' for a mount
        /// point.
        /// </summary>
        internal char DriveLetter()
        {
            return char.ToUpperInvariant(RootPath[0]);
        }

        internal bool HasDriveLetter()
        {
            return RootPath.Length > 1 && RootPath[1] == Path.VolumeSeparatorChar && char.IsLetter(RootPath[0]);
        }

        internal bool IsFixed()
        {
            return driveType == DriveType.Fixed;
        }

        internal bool IsNetwork()
        {
            return driveType == DriveType.Network;
        }

        /// <summary>
        /// The volume's name, or its root when it has none.
        /// </summary>
        internal string Description
        {
            get { return TextHelper.IsNullOrEmpty(VolumeName) ? RootPath : VolumeName; }
        }

        /// <summary>
        /// The bytes in use.
        /// </summary>
        internal long StoredDataSize()
        {
            return Size - FreeBytes;
        }
    }
}
