using System;
using System.ComponentModel;

namespace App.Binding
{
    /// <summary>
    /// Date and time tests and display texts; the texts come from TimeFormatter.
    /// </summary>
    internal static class TimeHelper
    {
        /// <summary>
        /// MinValue and MaxValue stand for "no time", as in CopyPlan.HasValidTimestamp.
        /// </summary>
        internal static bool HasValue(DateTime time)
        {
            return time > DateTime.MinValue && time < DateTime.MaxValue;
        }

        /// <summary>
        /// Date and time to the minute: grid cells, labels and the log prefix.
        /// </summary>
        internal static string FormatForDisplay(DateTime time)
        {
            return TimeFormatter.FormatDateTimeShort(time);
        }

        /// <summary>
        /// Date and time with seconds, for tooltips and warnings.
        /// </summary>
        internal static string ToLongText(DateTime time)
        {
            return TimeFormatter.FormatDateTimeLong(time);
        }

        internal static bool IsInThePast(DateTime time)
        {
            return time < DateTime.Now;
        }

        /// <summary>
        /// Rounds time down to a whole multiple of step, so a step of one minute drops the seconds.
        /// </summary>
        internal static DateTime Floor(DateTime time, TimeSpan step)
        {
            return new DateTime(time.Ticks - time.Ticks % step.Ticks, time.Kind);
        }

        /// <summary>
        /// A run of an hour or more counts as long.
        /// </summary>
        internal static bool IsLongDuration(TimeSpan duration)
        {
            return duration >= TimeSpan.FromHours(1.0);
        }

        /// <summary>
        /// How long ago the time was, as TimeFormatter.FormatDuration writes it.
        /// </summary>
        internal static string AgeString(DateTime time)
        {
            return TimeFormatter.FormatDuration(DateTime.Now - time);
        }

        /// <summary>
        /// The system's own text for a Windows error code.
        /// </summary>
        internal static string WindowsErrorCodeString(int code)
        {
            return new Win32Exception(code).Message;
        }
    }
}
