using System;

namespace BitCopy
{
    /// <summary>
    /// A guard that a control raises while it changes its own values, so its change handlers can
    /// tell those changes from the user's.
    /// </summary>
    internal class BusyFlag
    {
        private bool busy;

        internal void SetBusy(bool value)
        {
            busy = value;
        }

        internal bool IsBusy()
        {
            return busy;
        }

        /// <summary>
        /// Raises the flag, runs the action, and lowers the flag again, even if the action throws.
        /// </summary>
        internal void RunWhileBusy(Action action)
        {
            busy = true;
            try
            {
                action();
            }
            finally
            {
                busy = false;
            }
        }
    }
}
