/*
 * Holds one scheduled copy job's options and works out when it next runs. Settings round-trip
 * through a ';'-separated key=value string: ToSettingsString writes it, the string constructor
 * reads it back, and Clone and CloneList copy jobs by going through that string. GetNextRunTime
 * combines StartTime, the optional repeat window and the Frequency trigger. GetEarliestNextRun
 * takes the minimum of it over enabled jobs, with DateTime.MaxValue meaning no run is due.
 */
namespace App.Binding {
  using App.Tree;
  using BitCopy;
  using Localization;
  using Support;
  using System;
  using System.Collections.Generic;
  internal class ScheduledCopyJob {
    protected const char FieldSeparator = ';';
    private const string EnabledKey = "enabled";
    private const string WakeToRunKey = "wakeToRun";
    private const string OverwriteModeKey = "overwriteMode";
    private const string CopyModeKey = "copyMode";
    private const string VerifyKey = "verify";
    private const string StartTimeKey = "startTime";
    private const string RepeatEnabledKey = "repeatEnabled";
    private const string RepeatIntervalKey = "repeatEveryInterval";
    private const string RepeatUntilKey = "repeatUntil";
    private const string FrequencyKey = "frequency";
    private const string AskToRunKey = "askToRun";
    internal bool Enabled;
    internal bool WakeToRun;
    internal bool AskToRun;
    internal BitCopy.CopySet.CopyMode CopyMode;
    internal bool Verify;
    internal TimeSpan StartTime;
    internal bool RepeatEnabled;
    /// <summary>
    /// One hour and 23:59 are the values kept when the settings string leaves out these keys.
    /// </summary>
    internal TimeSpan RepeatInterval = new TimeSpan(1, 0, 0);
    internal TimeSpan RepeatUntil = new TimeSpan(23, 59, 0);
    /// <summary>
    /// A new job runs every day until a frequency is set or parsed.
    /// </summary>
    internal ScheduleTrigger Frequency = new DailyTrigger();
    internal ScheduledCopyJob(TimeSpan startTime) { this.StartTime = startTime; }

    /// <summary>
    /// Copies every field, but Frequency is shared by reference, so changing the trigger's day list
    /// afterwards affects both jobs. Clone gives an independent trigger.
    /// </summary>
    internal void CopyFrom(ScheduledCopyJob job) {
      this.StartTime = job.StartTime;
      this.RepeatEnabled = job.RepeatEnabled;
      this.RepeatInterval = job.RepeatInterval;
      this.RepeatUntil = job.RepeatUntil;
      this.Frequency = job.Frequency;
      this.Enabled = job.Enabled;
      this.WakeToRun = job.WakeToRun;
      this.AskToRun = job.AskToRun;
      this.CopyMode = job.CopyMode;
      this.Verify = job.Verify;
    }
    /// <summary>
    /// Unknown keys and parts that GetKeyValue rejects are skipped, and fields missing from the
    /// string keep their initial values. A repeated key is applied again, so the last one wins.
    /// bool.Parse throws FormatException on any value other than true or false.
    /// </summary>
    internal ScheduledCopyJob(string settings) {
      foreach (string part in settings.Split(FieldSeparator)) {
        string key;
        string value;
        if (ConfigSerializer.GetKeyValue(part, out key, out value)) {
          if (key == StringTable.fvi()) {
            this.Enabled = bool.Parse(value);
          }
          else {
            if (key == StringTable.hex()) {
              this.WakeToRun = bool.Parse(value);
            }
            else {
              // The overwrite-mode key is converted into a CopyMode. ToSettingsString writes only
              // the copy-mode key, so after a round trip only that key remains. Whichever of the
              // two comes later in the string sets CopyMode.
              if (key == StringTable.gau()) {
                CopySet.OverwriteMode overwriteMode = ConfigSerializer.ToEnum<CopySet.OverwriteMode>(value);
                this.CopyMode = OverwriteModeExtensions.ToCopyMode(overwriteMode);
              }
              else {
                if (key == StringTable.gav()) {
                  this.CopyMode = ConfigSerializer.ToEnum<CopySet.CopyMode>(value);
                }
                else {
                  if (key == StringTable.gas()) {
                    this.Verify = bool.Parse(value);
                  }
                  else {
                    if (key == StringTable.hey()) {
                      this.AskToRun = bool.Parse(value);
                    }
                    else {
                      if (key == StringTable.hez()) {
                        this.StartTime = ConfigSerializer.ToTimeSpan(value);
                      }
                      else {
                        if (key == StringTable.hfa()) {
                          this.RepeatEnabled = bool.Parse(value);
                        }
                        else {
                          if (key == StringTable.hfb()) {
                            this.RepeatInterval = ConfigSerializer.ToTimeSpan(value);
                            // A zero interval is replaced by one hour, the same as the field's
                            // initial value.
                            if (this.RepeatInterval == TimeSpan.Zero) {
                              this.RepeatInterval = new TimeSpan(1, 0, 0);
                            }
                          }
                          else {
                            if (key == StringTable.hfc()) {
                              this.RepeatUntil = ConfigSerializer.ToTimeSpan(value);
                            }
                            else {
                              if (key == StringTable.hfd()) {
                                // The frequency value is itself text built by the trigger's
                                // ToSettingsString. OneTimeTrigger joins its parts with '%'
                                // because a ';' there would be cut apart by the Split above.
                                this.Frequency = ScheduleTrigger.Parse(value);
                              }
                            }
                          }
                        }
                      }
                    }
                  }
                }
              }
            }
          }
        }
      }
    }
    /// <summary>
    /// Writes all ten fields. The constructor matches keys in any order. TimeSpan values are first
    /// turned to text and then wrapped as key=value.
    /// </summary>
    internal string ToSettingsString() {
      return ConfigSerializer.Serialize(StringTable.fvi(), this.Enabled) + FieldSeparator + ConfigSerializer.Serialize(StringTable.hex(), this.WakeToRun) + FieldSeparator + ConfigSerializer.SerializeEnum(StringTable.gav(), this.CopyMode) + FieldSeparator + ConfigSerializer.Serialize(StringTable.gas(), this.Verify) + FieldSeparator + ConfigSerializer.Serialize(StringTable.hey(), this.AskToRun) + FieldSeparator + ConfigSerializer.Serialize(StringTable.hez(), ConfigSerializer.Serialize(this.StartTime)) + FieldSeparator + ConfigSerializer.Serialize(StringTable.hfa(), this.RepeatEnabled) + FieldSeparator + ConfigSerializer.Serialize(StringTable.hfb(), ConfigSerializer.Serialize(this.RepeatInterval)) + FieldSeparator + ConfigSerializer.Serialize(StringTable.hfc(), ConfigSerializer.Serialize(this.RepeatUntil)) + FieldSeparator + ConfigSerializer.Serialize(StringTable.hfd(), this.Frequency.ToSettingsString());
    }
    /// <summary>
    /// Builds a one-line readable summary from StringTable fragments. Only weekly, monthly and
    /// one-time triggers add details after the type key.
    /// </summary>
    internal string ToDisplayString() {
      string str = this.Enabled ? StringTable.hfo() : StringTable.hfn();
      str += StringTable.hfp() + CopyModeExtensions.GetCopyModeLabel(this.CopyMode);
      if (this.Verify) {
        str += StringTable.hfq();
      }
      if (this.WakeToRun) {
        str += StringTable.hfr();
      }
      if (this.AskToRun) {
        str += StringTable.hfs();
      }
      str += StringTable.hft() + ConfigSerializer.Serialize(this.StartTime);
      if (this.RepeatEnabled) {
        str = str + StringTable.hfu() + ConfigSerializer.Serialize(this.RepeatInterval) + StringTable.hfv() + ConfigSerializer.Serialize(this.RepeatUntil);
      }
      str += StringTable.hfw() + this.Frequency.GetTypeKey();
      WeeklyTrigger weekly;
      if ((weekly = this.Frequency as WeeklyTrigger) != null) {
        str = str + StringTable.hfx() + weekly.ToSettingsValue();
      }
      else {
        MonthlyTrigger monthly;
        if ((monthly = this.Frequency as MonthlyTrigger) != null) {
          str = str + StringTable.hfy() + monthly.ToSettingsValue();
        }
        else {
          OneTimeTrigger oneTime;
          if ((oneTime = this.Frequency as OneTimeTrigger) != null) {
            str = str + StringTable.hfz() + TimeFormatter.FormatStamp(oneTime.OneTimeDate);
          }
        }
      }
      return str;
    }
    /// <summary>
    /// Returns the next slot today if today is a trigger day. Otherwise it returns StartTime on the
    /// next trigger day from tomorrow on, or DateTime.MaxValue when there is none.
    /// </summary>
    internal DateTime GetNextRunTime(DateTime time) {
      DateTime result = DateTime.MaxValue;
      DateTime nextDate = this.Frequency.GetNextOccurrence(time.Date);
      if (nextDate == time.Date) {
        // Before StartTime, the day's first run is still ahead.
        if (time.TimeOfDay < this.StartTime) {
          result = time.Date.Add(this.StartTime);
        }
        else {
          // Repeats run at StartTime plus whole multiples of RepeatInterval, up to RepeatUntil.
          // The positive-minutes test keeps the division below from using zero.
          if (time.TimeOfDay < this.RepeatUntil & this.RepeatEnabled && this.RepeatInterval.TotalMinutes > 0.0) {
            double intervals = (time.TimeOfDay.TotalMinutes - this.StartTime.TotalMinutes) / this.RepeatInterval.TotalMinutes;
            // An exact multiple means a run falls on this minute, so the next one is taken.
            // Example: start 08:00, interval 60 and time 10:30 give (630-480)/60 = 2.5, ceiling 3,
            // so 480+180 = 660 minutes, which is 11:00. At 10:00 the ratio is exactly 2, so 3 is
            // used and the result is also 11:00.
            double nextInterval = Math.Ceiling(intervals) == intervals ? intervals + 1.0 : Math.Ceiling(intervals);
            double minutes = this.StartTime.TotalMinutes + nextInterval * this.RepeatInterval.TotalMinutes;
            // A slot past RepeatUntil leaves the result at MaxValue, so tomorrow is tried.
            if (minutes <= this.RepeatUntil.TotalMinutes) {
              result = time.Date.AddMinutes(minutes);
            }
          }
        }
      }
      if (result == System.DateTime.MaxValue) {
        // Searching from tomorrow keeps today from being returned again once its slots are used
        // up.
        nextDate = this.Frequency.GetNextOccurrence(time.Date.AddDays(1.0));
        // A trigger returns MaxValue when it finds no date, and adding StartTime to that would
        // throw. MaxValue is later than MaxValue.Date, so this test filters it out.
        if (nextDate < System.DateTime.MaxValue.Date) {
          result = nextDate.Add(this.StartTime);
        }
      }
      return result;
    }
    /// <summary>
    /// Only one-time jobs can be past due. The result is true once their date plus StartTime is
    /// earlier than time.
    /// </summary>
    internal bool IsPastDue(DateTime time) {
      bool result = false;
      OneTimeTrigger oneTime;
      if ((oneTime = this.Frequency as OneTimeTrigger) != null) {
        result = oneTime.OneTimeDate.Add(this.StartTime) < time;
      }
      return result;
    }
    /// <summary>
    /// Each copy is rebuilt from its settings string, which gives separate trigger objects. Any
    /// field not written by ToSettingsString would be lost here.
    /// </summary>
    internal static List<ScheduledCopyJob> CloneList(List<ScheduledCopyJob> jobs) {
      List<ScheduledCopyJob> list = new List<ScheduledCopyJob>();
      foreach (ScheduledCopyJob job in jobs) {
        list.Add(new ScheduledCopyJob(job.ToSettingsString()));
      }
      return list;
    }
    internal ScheduledCopyJob Clone() { return new ScheduledCopyJob(this.ToSettingsString()); }
    /// <summary>
    /// Disabled jobs are skipped. A null or empty list, or jobs with no future run, give
    /// DateTime.MaxValue.
    /// </summary>
    internal static DateTime GetEarliestNextRun(List<ScheduledCopyJob> jobs, DateTime time) {
      DateTime earliest = System.DateTime.MaxValue;
      if (jobs == null) {
        return earliest;
      }
      foreach (ScheduledCopyJob job in jobs) {
        if (job.Enabled) {
          DateTime nextRun = job.GetNextRunTime(time);
          if (nextRun < earliest) {
            earliest = nextRun;
          }
        }
      }
      return earliest;
    }
    /// <summary>
    /// List.Remove uses Equals, which this class does not override, so only this same instance is
    /// removed, and only its first occurrence.
    /// </summary>
    internal static void RemoveJob(List<ScheduledCopyJob> jobs, ScheduledCopyJob job) { jobs.Remove(job); }
  }
}
