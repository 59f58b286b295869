/*
 * Declares the base for schedule recurrence rules and turns their stored text back into the
 * matching subclass. Parse picks the subclass by comparing the text against StringTable strings,
 * then fills day lists or hands the rest to OneTimeTrigger. Each subclass's ToSettingsString
 * writes the same prefixes, so Parse and those methods must stay in step.
 */
namespace App.Binding {
  using App.Tree;
  using Localization;
  using System;
  internal abstract class ScheduleTrigger {
    protected const string DailyKey = "Daily";
    protected const string WeeklyKey = "Weekly";
    protected const string MonthlyKey = "Monthly";
    protected const string OneTimeKey = "OneTime";
    internal abstract bool Matches(DateTime date);
    internal abstract DateTime GetNextOccurrence(DateTime date);
    internal abstract int CountOccurrences(int days);
    internal abstract string ToSettingsValue();
    internal abstract string GetTypeKey();
    internal abstract string ToSettingsString();
    internal virtual bool IsRecurring() {
      return true;
    }

    /// <summary>
    /// An exact match gives a daily trigger. Otherwise the first matching prefix wins and is
    /// stripped before the rest is read. Unrecognised text throws ApplicationException rather than
    /// returning null.
    /// </summary>
    internal static ScheduleTrigger Parse(string text) {
      ScheduleTrigger result = null;
      if (text == StringTable.hga()) {
        result = new DailyTrigger();
      }
      else if (text.StartsWith(StringTable.hgb())) {
        text = text.Substring(StringTable.hgb().Length).Trim();
        string[] days = text.Split(',');
        WeeklyTrigger weekly = new WeeklyTrigger();
        result = weekly;
        foreach (string day in days) {
          // Blank entries, such as from a trailing comma or an empty day list, are skipped.
          // Duplicates are kept, because Add is used here rather than AddDay.
          if (!TextHelper.IsNullOrWhiteSpace(day)) {
            weekly.DaysOfWeek.Add(ConfigSerializer.ToEnum<DayOfWeek>(day));
          }
        }
      }
      else if (text.StartsWith(StringTable.hgc())) {
        text = text.Substring(StringTable.hgc().Length).Trim();
        string[] days = text.Split(',');
        MonthlyTrigger monthly = new MonthlyTrigger();
        result = monthly;
        foreach (string day in days) {
          if (!TextHelper.IsNullOrWhiteSpace(day)) {
            // int.Parse throws FormatException on an entry that is not a whole number.
            monthly.DaysOfMonth.Add(int.Parse(day));
          }
        }
      }
      else if (text.StartsWith(StringTable.hgd())) {
        result = new OneTimeTrigger(text.Substring(StringTable.hgd().Length).Trim());
      }
      else {
        throw new ApplicationException(StringTable.hge() + text);
      }
      return result;
    }
  }
}
