/*
 * Carries a ScheduledCopyJob as event data; the constructor stores it through a private setter,
 * and GetSchedule returns the stored job.
 */
namespace App.Binding
{
    internal class ScheduleEventArgs : System.EventArgs
    {
        private ScheduledCopyJob schedule;

        internal ScheduleEventArgs(ScheduledCopyJob schedule)
        {
            SetSchedule(schedule);
        }

        internal ScheduledCopyJob GetSchedule()
        {
            return schedule;
        }

        private void SetSchedule(ScheduledCopyJob schedule)
        {
            this.schedule = schedule;
        }
    }
}
