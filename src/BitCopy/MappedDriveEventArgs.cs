using System;
using Support;

namespace BitCopy
{
    /// <summary>
    /// Carries the drive record that became selected.
    /// </summary>
    internal class MappedDriveEventArgs : EventArgs
    {
        internal MappedDriveEventArgs(CopySetRecord drive)
        {
            Drive = drive;
        }

        internal CopySetRecord Drive { get; private set; }
    }
}
