/*
 * Supplies the four recurrence rules a scheduled job can use: every day, a single date, chosen
 * weekdays and chosen days of the month. Each rule answers whether a date matches, finds the first
 * matching date on or after a given day, and counts matches over the coming days from today. Each
 * one also writes itself back to the text that ScheduleTrigger.Parse reads. GetNextOccurrence
 * returns DateTime.MaxValue when no date is found, and the job code treats that as no run.
 */
namespace App.Tree {
  using App.Binding;
  using Localization;
  using System;
  using System.Collections.Generic;
  internal class DailyTrigger : ScheduleTrigger {
    internal override bool Matches(System.DateTime date) {
      return true;
    }
    /// <summary>
    /// Every day matches, so the given day itself is the answer.
    /// </summary>
    internal override System.DateTime GetNextOccurrence(System.DateTime date) {
      return date.Date;
    }
    internal override int CountOccurrences(int days) {
      return days;
    }
    internal override string ToSettingsValue() {
      return string.Empty;
    }
    internal override string GetTypeKey() {
      return StringTable.hga();
    }
    /// <summary>
    /// No day list is needed, so the text is only the value that Parse compares for an exact match.
    /// </summary>
    internal override string ToSettingsString() {
      return StringTable.hga();
    }
  }

  internal class OneTimeTrigger : ScheduleTrigger {
    private const char PartSeparator = '%';
    internal System.DateTime OneTimeDate;
    /// <summary>
    /// MaxValue marks that no run time is recorded, and it is then left out of the settings text.
    /// </summary>
    internal System.DateTime RunTime = System.DateTime.MaxValue;
    internal OneTimeTrigger() {}

    internal override bool IsRecurring() {
      return false;
    }

    /// <summary>
    /// Matches only when OneTimeDate has no time-of-day part, since date.Date is always midnight.
    /// </summary>
    internal override bool Matches(System.DateTime date) {
      return date.Date == this.OneTimeDate;
    }
    internal override System.DateTime GetNextOccurrence(System.DateTime date) {
      // Up to and including the stored date, the stored date is returned. Once it has passed,
      // there is no next occurrence.
      return this.OneTimeDate < date.Date ? System.DateTime.MaxValue : this.OneTimeDate;
    }
    internal override int CountOccurrences(int days) {
      // Counts from today's date taken from DateTime.Now. With days = 7, any OneTimeDate before
      // the day seven days ahead counts as 1.
      return this.OneTimeDate < DateTime.Now.Date.AddDays(days) ? 1 : 0;
    }
    internal override string ToSettingsValue() {
      return TimeFormatter.FormatStamp(this.OneTimeDate);
    }
    internal override string GetTypeKey() {
      return StringTable.ivk();
    }
    internal override string ToSettingsString() {
      // Parts are joined with '%' after the same prefix that Parse strips before calling the
      // string constructor.
      string result = StringTable.hgd() + ConfigSerializer.Serialize(StringTable.ivn(), TimeFormatter.FormatStamp(this.OneTimeDate));
      if (this.RunTime < System.DateTime.MaxValue) {
        result += PartSeparator + ConfigSerializer.Serialize(StringTable.ivo(), ConfigSerializer.Serialize(this.RunTime));
      }
      return result;
    }
    /// <summary>
    /// Receives the text after the prefix. Unknown keys are ignored, and a missing run-time part
    /// leaves RunTime at MaxValue.
    /// </summary>
    internal OneTimeTrigger(string text) {
      foreach (string part in text.Split(PartSeparator)) {
        string key;
        string value;
        if (ConfigSerializer.GetKeyValue(part, out key, out value)) {
          if (key == StringTable.ivn()) {
            this.OneTimeDate = TimeFormatter.ParseStamp(value);
          }
          else {
            if (key == StringTable.ivo()) {
              this.RunTime = ConfigSerializer.ToDateTime(value);
            }
          }
        }
      }
    }}

  internal class WeeklyTrigger : ScheduleTrigger {
    internal List<DayOfWeek> DaysOfWeek = new List<DayOfWeek>();
    public WeeklyTrigger() {}

    internal override bool Matches(System.DateTime date) {
      return this.DaysOfWeek.Contains(date.DayOfWeek);
    }
    /// <summary>
    /// Scans seven days starting with date itself, which covers every weekday. An empty list gives
    /// MaxValue.
    /// </summary>
    internal override System.DateTime GetNextOccurrence(System.DateTime date) {
      for (int i = 0; i < 7; i++) {
        System.DateTime dateTime = date.Date.AddDays(i);
        if (this.DaysOfWeek.Contains(dateTime.DayOfWeek)) {
          return dateTime;
        }
      }
      return System.DateTime.MaxValue;
    }
    /// <summary>
    /// Counts matching days from today through days - 1 days ahead. Zero or negative days give 0.
    /// </summary>
    internal override int CountOccurrences(int days) {
      int count = 0;
      for (int i = 0; i < days; i++) {
        System.DateTime dateTime = System.DateTime.Now.Date.AddDays(i);
        if (this.DaysOfWeek.Contains(dateTime.DayOfWeek)) {
          count++;
        }
      }
      return count;
    }
    /// <summary>
    /// Keeps the list free of duplicates, unlike Parse, which adds entries directly.
    /// </summary>
    internal void AddDay(System.DayOfWeek day) {
      if (!this.DaysOfWeek.Contains(day)) {
        this.DaysOfWeek.Add(day);
      }
    }
    /// <summary>
    /// Enum names joined by commas, with no leading or trailing comma: the form that Parse splits
    /// and converts back.
    /// </summary>
    internal override string ToSettingsValue() {
      string text = string.Empty;
      foreach (DayOfWeek value in this.DaysOfWeek) {
        if (!TextHelper.IsNullOrEmpty(text)) {
          text += ',';
        }
        text += value.ToString();
      }
      return text;
    }
    internal override string GetTypeKey() {
      return StringTable.hgb();
    }
    internal override string ToSettingsString() {
      return StringTable.hgb() + this.ToSettingsValue();
    }}

  internal class MonthlyTrigger : ScheduleTrigger {
    internal List<int> DaysOfMonth = new List<int>();
    public MonthlyTrigger() {}

    internal override bool Matches(System.DateTime date) {
      return this.DaysOfMonth.Contains(date.Day);
    }
    internal override System.DateTime GetNextOccurrence(System.DateTime date) {
      // 62 days always reaches any day number from 1 to 31. For example, from 1 September the next
      // 31st is 31 October, 60 days on. Numbers outside that range are never found and give
      // MaxValue.
      for (int i = 0; i < 62; i++) {
        System.DateTime dateTime = date.Date.AddDays(i);
        if (this.DaysOfMonth.Contains(dateTime.Day)) {
          return dateTime;
        }
      }
      return System.DateTime.MaxValue;
    }
    /// <summary>
    /// Same counting as the weekly rule, but by day number. A 31 only counts in months that have a
    /// 31st.
    /// </summary>
    internal override int CountOccurrences(int days) {
      int count = 0;
      for (int i = 0; i < days; i++) {
        System.DateTime dateTime = System.DateTime.Now.Date.AddDays(i);
        if (this.DaysOfMonth.Contains(dateTime.Day)) {
          count++;
        }
      }
      return count;
    }
    internal void AddDayOfMonth(int day) {
      if (!this.DaysOfMonth.Contains(day)) {
        this.DaysOfMonth.Add(day);
      }
    }
    /// <summary>
    /// Numbers joined by commas, read back by int.Parse in ScheduleTrigger.Parse. An empty list
    /// gives an empty string.
    /// </summary>
    internal override string ToSettingsValue() {
      string text = string.Empty;
      foreach (int value in this.DaysOfMonth) {
        if (!TextHelper.IsNullOrEmpty(text)) {
          text += ',';
        }
        text += value.ToString();
      }
      return text;
    }
    internal override string GetTypeKey() {
      return StringTable.hgc();
    }
    internal override string ToSettingsString() {
      return StringTable.hgc() + this.ToSettingsValue();
    }}
}
