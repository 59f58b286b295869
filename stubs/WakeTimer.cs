// Stand-in for the system wake timer. The real one sets a Windows waitable timer that resumes
// the machine from sleep (CreateWaitableTimer/SetWaitableTimer with resume); that host is not
// available here, so this stand-in only remembers the time it was given.
using System;

namespace Support
{
    internal static class WakeTimer
    {
        private static DateTime wakeTime = DateTime.MaxValue;

        /// <summary>
        /// Returns true when the wake time was set.
        /// </summary>
        internal static bool ScheduleWakeUp(DateTime when)
        {
            wakeTime = when;
            return true;
        }

        /// <summary>
        /// Returns true only when a wake time was set and is now cleared.
        /// </summary>
        internal static bool CancelWakeUp()
        {
            bool wasSet = wakeTime != DateTime.MaxValue;
            wakeTime = DateTime.MaxValue;
            return wasSet;
        }

        /// <summary>
        /// MaxValue when no wake time is set.
        /// </summary>
        internal static DateTime GetWakeTime()
        {
            return wakeTime;
        }
    }
}
