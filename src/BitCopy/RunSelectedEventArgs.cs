using System;

namespace BitCopy
{
    /// <summary>
    /// Carries the run that became selected; null when no run is.
    /// </summary>
    internal class RunSelectedEventArgs : EventArgs
    {
        internal RunSelectedEventArgs(CopyItem2 run)
        {
            Run = run;
        }

        internal CopyItem2 Run { get; private set; }
    }
}
