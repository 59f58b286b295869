using System;
using System.Collections.Generic;
using System.IO;

namespace Support
{
    /// <summary>
    /// The drives and volumes of this machine, as DriveInfo reports them (on this machine the mount
    /// points), and the handlers told when a new enumeration finds them changed.
    /// </summary>
    internal static class CopySetStore
    {
        private static List<CopySetRecord> drives = new List<CopySetRecord>();

        private static event EventHandler<EventArgs> Changed;

        /// <summary>
        /// The records of the last enumeration.
        /// </summary>
        internal static List<CopySetRecord> Drives
        {
            get { return drives; }
        }

        internal static void Initialize()
        {
            RefreshDrives();
        }

        /// <summary>
        /// Enumerates the drives again. The handlers are told when a drive came, went or changed
        /// its root or name.
        /// </summary>
        internal static List<CopySetRecord> RefreshDrives()
        {
            var list = new List<CopySetRecord>();
            foreach (DriveInfo drive in DriveInfo.GetDrives())
                list.Add(new CopySetRecord(drive));

            bool changed = Describe(list) != Describe(drives);
            drives = list;
            if (changed)
                Changed?.Invoke(null, EventArgs.Empty);
            return list;
        }

        private static string Describe(List<CopySetRecord> records)
        {
            string text = string.Empty;
            foreach (CopySetRecord record in records)
                text += record.RootPath + '\n' + record.VolumeName + '\n';
            return text;
        }

        internal static void AddChangedHandler(EventHandler<EventArgs> handler)
        {
            Changed += handler;
        }

        internal static void RemoveChangedHandler(EventHandler<EventArgs> handler)
        {
            Changed -= handler;
        }

        internal static CopySetRecord Find(uint volumeId)
        {
            return drives.Find(record => record.VolumeId == volumeId);
        }

        /// <summary>
        /// The drive whose root is path, ignoring case.
        /// </summary>
        internal static CopySetRecord Find(string path)
        {
            return drives.Find(record => string.Compare(record.RootPath, path, true) == 0);
        }

        /// <summary>
        /// The volume with this id mounted on the folder subPath (empty for a lettered volume).
        /// </summary>
        internal static CopySetRecord Find(string subPath, uint volumeId)
        {
            return drives.Find(record => string.Compare(record.SubPath, subPath, true) == 0 && record.VolumeId == volumeId);
        }

        internal static CopySetRecord FindByName(string volumeName)
        {
            return drives.Find(record => string.Compare(record.VolumeName, volumeName, true) == 0);
        }
    }
}
