using System;
using BitCopy;

namespace Support
{
    /// <summary>
    /// One coming run of a schedule, as the upcoming-runs grid lists it. TargetId is the node's
    /// key, which finds the node again in the registry.
    /// </summary>
    internal class FutureRun
    {
        internal DateTime RunTime = DateTime.MaxValue;
        internal string DisplayPath = string.Empty;
        internal string TargetId = string.Empty;
        internal CopySet.CopyMode CopyMode = CopySet.CopyMode.None;
        internal bool Verify = false;
        internal string FrequencyText = string.Empty;
        internal bool WakeToRun = false;
    }
}
