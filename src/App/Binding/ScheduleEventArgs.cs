namespace App.Binding
{
    /// <summary>
    /// Event data for SchedulePanel's schedule-changed event. It carries the job built from the
    /// panel's current settings.
    /// </summary>
    internal class ScheduleEventArgs : System.EventArgs
    {
        private ScheduledCopyJob miJobSchedule;

        internal ScheduleEventArgs(ScheduledCopyJob yCopyJobSchedule)
        {
            SetSchedule(yCopyJobSchedule);
        }

        internal ScheduledCopyJob GetSchedule()
        {
            return miJobSchedule;
        }

        private void SetSchedule(ScheduledCopyJob yCopyJobSchedule)
        {
            miJobSchedule = yCopyJobSchedule;
        }
    }
}
