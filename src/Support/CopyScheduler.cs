/*
 * Holds the scheduler's process-wide state in static members and drives it from startup to
 * shutdown. Initialize builds the data folders, opens an appending log and loads copy sets and
 * user settings from the config file, or else from the settings file. It then resets sessions and
 * credentials, so it must run before members that read Config or the paths. CheckSchedules is
 * polled to start runs that fell due in the last two minutes, asking the user first where a job
 * requires it, and queues them in CopySessions. NotifyNextRun keeps the wake timer on the earliest
 * wake-enabled job, and Shutdown cancels that timer, saves state through PublishStatus and closes
 * the log.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using App.Binding;
using App.Tree;
using BitCopy;
using Licensing;
using Localization;

namespace Support
{
  internal class CopyScheduler
  {
    #region Members
    /// <summary>
    /// Set when the type loads, then reset in Initialize to the moment the log was opened.
    /// </summary>
    internal static System.DateTime StartTime = System.DateTime.Now;
    /// <summary>
    /// Stays null until Initialize; CheckSchedules, EnforceSizeLimit, BuildStatusReport and the
    /// status reports dereference it without a check, while the beep methods test for null.
    /// </summary>
    internal static UserSettings Config = null;
    internal static CopySetRegistry CopyRegistry = new CopySetRegistry();
    internal static Bench ResourceTracker = new Bench();
    private static ConfigurationToText settingsReader = null;
    private static ConfigFile configFile = null;
    /// <summary>
    /// Becomes false only when a version line in the config or settings file matches the running
    /// assembly version.
    /// </summary>
    private static bool IsNew = true;
    private static bool tracing = false;
    internal static bool IsShutDown = false;
    /// <summary>
    /// MaxValue means no upcoming run; CheckSchedules compares against it so the next-run log entry
    /// is written only when the time changes.
    /// </summary>
    internal static System.DateTime NextRunTime = System.DateTime.MaxValue;
    /// <summary>
    /// Keeps NotifyNextRun from logging the same too-near wake time on every call.
    /// </summary>
    private static System.DateTime lastShownScheduleTime = System.DateTime.MinValue;

    internal const string FileVersionLabel = @"FileVersion:";
    internal const string SplashScreenLabel = @"SplashScreen:";
    internal const string ProgramSettingsLabel = @"ProgramSettings:";

    internal static bool Initialized = true;
    /// <summary>
    /// Every entry written to the log file is also appended here, and nothing in this class removes
    /// entries.
    /// </summary>
    internal static List<string> LogHistory = new List<string>();
    internal static bool LogOpen = false;
    /// <summary>
    /// Holds the last full log line, timestamp included, so an identical entry with the same
    /// formatted time is dropped.
    /// </summary>
    private static string lastPrompt = string.Empty;

    #endregion Members

    #region Properties

    internal static string DataRoot;
    /// <summary>
    /// Only combined, never created, so the settings-file read in Initialize runs only when this
    /// folder already exists.
    /// </summary>
    private static string settingsFolder;
    private static string configFolder;
    private const string ConfigFileName = @"BitCopy.cfg";
    private static string workPath;
    private static string siloPath;
    private static string tempPath;
    private static string logFolderPath;
    private static string exportPath;

    internal const string FilterFileExtension = @".flt";

    internal static string LogFilePath;
    /// <summary>
    /// Also used as the lock object in WriteLog.
    /// </summary>
    internal static StreamWriter LogWriter;

    internal const string SiloFolderName = @"CopySilo";
    internal const string SiloFileExtension = @".CopySilo";

    /// <summary>
    /// The events are private; callers subscribe through the Add and Remove listener methods, and
    /// each is raised with a null sender.
    /// </summary>
    private static event EventHandler<LogWriteArgs> LogMessage;
    private static event EventHandler<EventArgs> StateChanged;
    private static event EventHandler<NodeBinding> RunChanged;
    private static event EventHandler<InfoEventArgs> StatusMessage;

    #endregion Properties

    #region Functions
    #region Conditional methods
    /// <summary>
    /// Calls to this method are removed from builds without DEBUG defined, so IsTracing stays false
    /// there and the startup banner leaves out the tracing marker.
    /// </summary>
    [Conditional("DEBUG")]
    internal static void EnableTracing()
    {
      IsTracing = true;
    }

    #endregion Conditional methods

    internal static bool IsTracing
    {
      get { return tracing; }
      private set { tracing = value; }
    }

    internal static bool IsDesignTime
    {
      // True only while the code runs inside a component designer, as reported by LicenseManager.
      get { return (System.ComponentModel.LicenseManager.UsageMode == System.ComponentModel.LicenseUsageMode.Designtime); }
    }

    /// <summary>
    /// Takes the path by ref so the caller's static field is assigned; Directory.CreateDirectory
    /// does nothing when the folder already exists.
    /// </summary>
    private static void CreateFolder(ref string result, string folder)
    {
      result = Path.Combine(DataRoot, folder);
      Directory.CreateDirectory(result);
    }

    internal static void Initialize()
    {
      Bootstrap.Prepare();
      DataRoot = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + StringTable.GetString654();

      // The folder is created before it becomes the current directory, because changing to a
      // missing directory throws.
      Directory.CreateDirectory(DataRoot);
      Directory.SetCurrentDirectory(DataRoot);

      CreateFolder(ref logFolderPath, StringTable.GetString655());
      settingsFolder = Path.Combine(DataRoot, StringTable.GetString656());

      CreateFolder(ref configFolder, StringTable.GetString657());
      CreateFolder(ref workPath, StringTable.GetString658());
      // ScratchFolder and StagingFolder are derived from workPath, so they can only be created
      // after workPath is set on the line above.
      Directory.CreateDirectory(ScratchFolder);
      Directory.CreateDirectory(StagingFolder);
      CreateFolder(ref siloPath, StringTable.GetString659());
      CreateFolder(ref exportPath, StringTable.GetString660());
      CreateFolder(ref tempPath, StringTable.GetString661());

      LogFilePath = logFolderPath + StringTable.GetString662() + DateTime.Now.ToString(StringTable.GetString159()) + StringTable.GetString663();
      // Opened in append mode, so a restart that produces the same file name adds to the existing
      // log.
      LogWriter = new StreamWriter(LogFilePath, true);
      LogOpen = true;
      StartTime = DateTime.Now;

      WriteLog(StringTable.GetString664() + string.Format(StringTable.GetString665(), Utilities.AssemblyVersion, (IsTracing ? StringTable.GetString666() : string.Empty)) + StringTable.GetString667() + TimeFormatter.FormatUtc(Timestamp.BuildAt) + StringTable.GetString668());

      CopySetStore.Initialize();

      // Keeps registry states in step with store changes; Shutdown removes this handler again.
      CopySetStore.AddChangedHandler(new EventHandler<EventArgs>(OnStoreChanged));

      // configFile must exist before ReadConfigFile below and before any PublishStatus call, since
      // both use it.
      configFile = new ConfigFile(ConfigFilePath, 10, StagingFolder);

      // The settings file is read only when the config file yields no lines; the result of
      // ReadSettingsFile is not checked.
      if (!ReadConfigFile() && Directory.Exists(settingsFolder))
      {
        settingsReader = new ConfigurationToText(SettingsFilePath, 10);
        ReadSettingsFile();
      }

      // Guarantees a non-null Config from here on, with defaults when neither file supplied a
      // settings line.
      if (Config == null)
        Config = new UserSettings();

      if (Config.EnableSounds)
        SplashScreen.ShowMessage(string.Empty);

      SplashScreen.ShowMessage(StringTable.GetString669());

      ReportVerboseStatus();
      ReportAlarmStatus();

      CopyRegistry.SortEverything();

      AbsoluteCopySet.ResetCopyArgs();
      CopySessions.Instantiate();

      // Deactivates every credential group and shows a splash message for each one.
      DisconnectCredentials(true);

      CopyRegistry.DisableDirectoryEntries();

      ClearTempFolder();
      CopyRegistry.CheckTimeDifferences(null);
    }

    /// <summary>
    /// Deletes files but not subfolders; any exception ends the loop and is swallowed so startup
    /// continues, which leaves the remaining files in place.
    /// </summary>
    private static void ClearTempFolder()
    {
      try
      {
        foreach (var f in Directory.GetFiles(tempPath))
        {
          File.Delete(f);
        }
      }
      catch (Exception)
      {
      }
    }

    private static void OnStoreChanged(object sender, EventArgs e)
    {
      CopyRegistry.RefreshStates();
    }

    /// <summary>
    /// Classifies each non-blank line by prefix: a matching version line clears IsNew, and the
    /// splash-location and settings lines are applied. Every other line is handed to the registry
    /// as a copy-set spec; if several settings lines appear, the last one wins. Returns true
    /// whenever the file gave any line, even if all were blank.
    /// </summary>
    private static bool ReadConfigFile()
    {
      string[] lines = configFile.ReadLines();
      if (lines.Length != 0)
      {
        foreach (var line in lines)
        {
          if (!TextHelper.IsNullOrWhiteSpace(line))
          {
            if (line.StartsWith(StringTable.GetString670()))
            {
              if (ConfigSerializer.StripPrefix(line, StringTable.GetString670()) == Utilities.AssemblyVersion.ToString())
              {
                IsNew = false;
              }
            }
            else if (line.StartsWith(StringTable.GetString671()))
            {
              SplashScreen.SplashScreenLocation = ConfigSerializer.StripPrefix(line, StringTable.GetString671());
            }
            else if (line.StartsWith(StringTable.GetString672()))
            {
              Config = new UserSettings(ConfigSerializer.StripPrefix(line, StringTable.GetString672()));
            }
            else
            {
              CopyRegistry.AddFromSpec(line);
            }
          }
        }
      }

      return lines.Length != 0;
    }

    private static bool ReadSettingsFile()
    {
      bool sucessfulRead = false;

      // Follows the same line rules as ReadConfigFile but has no splash-location case.
      string contents = settingsReader.ReadAll();
      if (!TextHelper.IsNullOrEmpty(contents))
      {
        try
        {
          // Config is reset to defaults before parsing, so a file without a settings line still
          // leaves Config set. After a failure, Config and any copy sets added so far remain.
          Config = new UserSettings();

          // The text is split only on Environment.NewLine, and empty pieces are dropped.
          string[] lines = contents.Split(new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);

          foreach (var line in lines)
          {
            if (!TextHelper.IsNullOrWhiteSpace(line))
            {
              if (line.StartsWith(StringTable.GetString670()))
              {
                if (ConfigSerializer.StripPrefix(line, StringTable.GetString670()) == Utilities.AssemblyVersion.ToString())
                {
                  IsNew = false;
                }
              }
              else if (line.StartsWith(StringTable.GetString672()))
              {
                Config = new UserSettings(ConfigSerializer.StripPrefix(line, StringTable.GetString672()));
              }
              else
              {
                CopyRegistry.AddFromSpec(line);
              }
            }
          }
          sucessfulRead = true;
        }
        catch (Exception)
        {
          // A parse failure is logged and the method returns false instead of throwing.
          WriteLog(StringTable.GetString673());
        }
      }

      return sucessfulRead;
    }

    /// <summary>
    /// Writes the same prefixes that ReadConfigFile recognizes, so the file PublishStatus produces
    /// can be read back at the next start; Config must be non-null.
    /// </summary>
    internal static string BuildStatusReport()
    {
      return StringTable.GetString670() + Utilities.AssemblyVersion.ToString() + System.Environment.NewLine +
          StringTable.GetString671() + SplashScreen.SplashScreenLocation + System.Environment.NewLine +
          StringTable.GetString672() + Config.Serialize() +
          CopyRegistry.BuildSummary();
    }

    internal static void PublishStatus()
    {
      configFile.Write(BuildStatusReport());
    }

    /// <summary>
    /// Removes the store handler first so store changes during closing no longer refresh the
    /// registry. State is published before the log closes, and the closing message is the last
    /// entry written.
    /// </summary>
    internal static void Shutdown(bool e)
    {
      // A fresh delegate instance unsubscribes the earlier one, because delegates compare equal by
      // target and method.
      CopySetStore.RemoveChangedHandler(new EventHandler<EventArgs>(OnStoreChanged));
      IsShutDown = true;
      WakeTimer.CancelWakeUp();
      CopySessions.Close();
      PublishStatus();

      if (LogWriter != null && LogOpen)
      {
        WriteLog(StringTable.GetString677());
        // LogOpen is cleared before Close so later WriteLog calls skip the writer rather than
        // write to a closed stream.
        LogOpen = false;
        LogWriter.Close();
        LogWriter = null;
      }
    }

    internal static string CreateUniqueId()
    {
      return System.Guid.NewGuid().ToString();
    }

    /// <summary>
    /// Calls StartCopy(false) on every standalone copy set and every group; with stopRunners,
    /// credential groups are deactivated first, without splash messages.
    /// </summary>
    internal static void PauseAll(bool stopRunners)
    {
      if (stopRunners)
        DisconnectCredentials(false);

      foreach (AbsoluteCopySet copyThis in CopyRegistry.AbsoluteCopySets)
      {
        copyThis.StartCopy(false);
      }
      foreach (CopyGroup group in CopyRegistry.CopyGroups)
      {
        group.StartCopy(false);
      }
    }

    /// <summary>
    /// Chooses a look-ahead window that yields about target runs, then gathers every entry's
    /// occurrences within it, sorted by RunTime.
    /// </summary>
    internal static List<FutureRun> GetUpcomingRuns(TimeSpan interval, int target = 2000)
    {
      List<FutureRun> result = new List<FutureRun>();

      // Doubles from 2 until it reaches the requested span; for 10 days this goes 2, 4, 8, 16, and
      // 16 becomes the search ceiling.
      int newN = 2;
      while (newN < interval.TotalDays)
        newN *= 2;

      TimeSpan test = FindScheduleWindow(newN, target);

      // The requested interval is shortened only when the search found a smaller window; it is
      // never lengthened.
      if (test < interval)
        interval = test;

      foreach (ReminderNode node in CopyRegistry.FlatEntries())
      {
        result.AddRange(node.CreateOccurrences(interval));
      }

      result = result.OrderBy(e => e.RunTime).ToList();

      return result;
    }

    /// <summary>
    /// Binary search over whole days. low tracks a count at or under nTarget and high a count above
    /// it, and the result is high, the first day count found to exceed the target. Example with
    /// ceiling 16 and target 2000: 16 days gives 5000 so the search starts; 8 gives 2500 (high 8),
    /// 4 gives 1200 (low 4), 6 gives 1900 (low 6), and 7 gives 2100 (high 7). low+1 then equals
    /// high, so the result is 7 days. If the ceiling already fits, the ceiling itself is returned.
    /// </summary>
    private static TimeSpan FindScheduleWindow(int maximumScheduleLength, int nTarget)
    {
      int low = 0;
      int high = maximumScheduleLength;
      int fitOnLow = 0;
      int fitOnHigh = CountRunsWithinDays(high);

      while (fitOnHigh > nTarget && low + 1 < high && fitOnLow < fitOnHigh)
      {
        int mid = (low + high) / 2;
        int result = CountRunsWithinDays(mid);
        if (result > nTarget)
        {
          high = mid;
          fitOnHigh = result;
        }
        else
        {
          low = mid;
          fitOnLow = result;
        }
      }

      if (fitOnLow > nTarget)
        high = low;

      // The window is never shorter than one day.
      if (high == 0)
        high = 1;

      return TimeSpan.FromDays(high);
    }

    /// <summary>
    /// Walks every entry on each call, so each step of the binary search costs a full pass over the
    /// registry.
    /// </summary>
    private static int CountRunsWithinDays(int days)
    {
      int runs = 0;
      foreach (ReminderNode node in CopyRegistry.FlatEntries())
      {
        runs += node.CountOccurrences(days);
      }
      return runs;
    }

    /// <summary>
    /// Fires a reminder only when its next run after now minus two minutes falls before now and
    /// differs from the node's recorded start time. Example: a poll at 10:00:30 checks from
    /// 09:58:30 and fires a 10:00:00 run; a poll at 10:01:00 gets the same time, finds it equal to
    /// the start time and skips it.
    /// </summary>
    private static List<AbsoluteCopySet> processSchedules(DateTime now)
    {
      List<AbsoluteCopySet> result = new List<AbsoluteCopySet>();

      DateTime retroNow = now.AddMinutes(-2);
      foreach (ReminderNode node in CopyRegistry.FlatEntries())
      {
        node.RemoveExpired(retroNow);

        if (node.IsScheduled())
        {
          // Iterates over a copy because the loop removes one-time reminders from the live list
          // and ConfirmMissedRun adds to it; changing a List while enumerating it throws.
          foreach (ScheduledCopyJob reminder in ListCloner<ScheduledCopyJob>.Clone(node.GetReminders()))
          {
            if (reminder.Enabled)
            {
              DateTime runTime = reminder.GetNextRunTime(retroNow);
              if ((runTime < now) && (retroNow < runTime) && (node.GetStartTime() != runTime))
              {
                // A node that already has a job, or is locked while its run dialog is open, takes
                // the else branch instead.
                if (!node.HasJob() && !node.IsLocked())
                {
                  // One-time reminders are removed before running, and the removal is announced
                  // only if it succeeded.
                  if (reminder.Frequency is OneTimeTrigger && node.GetReminders().Remove(reminder))
                  {
                    RaiseRunEvent(node, reminder, ItemSourceKind.Removed);
                    RaiseStateChanged();
                  }

                  // The start time is recorded before the dialog, so later polls within the
                  // two-minute span treat this run time as already handled.
                  node.SetStartTime(runTime);
                  RaiseStateChanged();

                  OneTimeTrigger oneTime = reminder.Frequency as OneTimeTrigger;
                  // For a deferred one-time job the dialog shows the missed time stored in RunTime
                  // by ConfirmMissedRun; otherwise it shows runTime.
                  if (!ConfirmMissedRun(oneTime != null && oneTime.RunTime < DateTime.MaxValue ? oneTime.RunTime : runTime, reminder, node))
                    continue;

                  var group = node.GetTarget() as CopyGroup;
                  var link = node.GetTarget() as CopySetLink;

                  // Groups and links expand into their own list of copy sets, while a bare set
                  // gets a plan and is added directly. Each break limits a node to one started run
                  // per poll; a target of another type lets the loop go on.
                  if (group != null)
                  {
                    result.AddRange(group.StartCopy(false, reminder.Verify, reminder.CopyMode, runTime));
                    break;
                  }
                  else if (link != null)
                  {
                    result.AddRange(link.StartCopy(false, reminder.Verify, reminder.CopyMode, runTime));
                    break;
                  }
                  else
                  {
                    var copySet = node.GetTarget() as AbsoluteCopySet;
                    if (copySet != null)
                    {
                      copySet.Plan = new CopyPlan(false, reminder.Verify, reminder.CopyMode, runTime, null);
                      result.Add(copySet);
                      break;
                    }
                  }
                }
                else
                {
                  // Logs a blocked run once per run time by recording it as the end time, rather
                  // than on every poll.
                  if (node.GetEndTime() != runTime)
                  {
                    node.SetEndTime(runTime);
                    RaiseStateChanged();

                    string action = node.HasJob() ? StringTable.GetString679() : StringTable.GetString678();
                    WriteLog(StringTable.GetString680() + node.GetFullPath() + StringTable.GetString681() + TimeHelper.FormatForDisplay(runTime) + StringTable.GetString682() + action + StringTable.GetString158());
                  }
                }
              }
            }
          }
        }
      }

      return result;
    }

    /// <summary>
    /// Returns true without any dialog unless the job has AskToRun set. The node is locked while
    /// the modal dialog is open, and only RunNow returns true.
    /// </summary>
    private static bool ConfirmMissedRun(DateTime missed, ScheduledCopyJob job, ReminderNode node)
    {
      bool result = true;

      if (job.AskToRun)
      {
        node.SetLocked(true);

        RunScheduleDialog dlg = new RunScheduleDialog();
        dlg.scheduledAt = missed;
        dlg.CurrentJob = node;

        dlg.ShowDialog(MainForm.Instance);

        node.SetLocked(false);
        var resultState = dlg.SelectedRunOption;

        if (resultState != RunScheduleDialog.RunOption.RunNow)
          result = false;

        // Both later options add an enabled one-time reminder that copies the job's wake, verify
        // and copy-mode settings; only AskLater asks again.
        if (resultState == RunScheduleDialog.RunOption.AskLater || resultState == RunScheduleDialog.RunOption.RunLater)
        {
          // The chosen delay is added to the current time and passed through TimeHelper.Floor with
          // a one-minute step; the date goes to OneTimeDate and the time of day goes to the
          // constructor.
          DateTime later = TimeHelper.Floor(System.DateTime.Now.Add(dlg.SelectedDelay), TimeSpan.FromMinutes(1.0));
          ScheduledCopyJob deferredJob = new ScheduledCopyJob(later.TimeOfDay);
          // RunTime keeps the originally missed time, so the next prompt shows when the run was
          // first due.
          deferredJob.Frequency = new OneTimeTrigger { OneTimeDate = later.Date, RunTime = missed };
          deferredJob.AskToRun = (resultState == RunScheduleDialog.RunOption.AskLater);
          deferredJob.Enabled = true;

          deferredJob.WakeToRun = job.WakeToRun;
          deferredJob.Verify = job.Verify;
          deferredJob.CopyMode = job.CopyMode;

          node.GetReminders().Add(deferredJob);
          RaiseStateChanged();
          RaiseRunEvent(node, deferredJob, ItemSourceKind.Added);

          // Saves the new reminder to the config file straight away.
          PublishStatus();
          WriteLog(StringTable.GetString683() + node.GetFullPath() + StringTable.GetString684() + TimeHelper.FormatForDisplay(missed) + StringTable.GetString685() + TimeHelper.FormatForDisplay(later) + StringTable.GetString158());
        }
        else if (resultState == RunScheduleDialog.RunOption.DontRun)
        {
          WriteLog(StringTable.GetString683() + node.GetFullPath() + StringTable.GetString684() + TimeHelper.FormatForDisplay(missed) + StringTable.GetString686());
        }
      }

      return result;
    }

    /// <summary>
    /// Updates NextRunTime and logs a change only when Config.EnableDataCache is set, then starts
    /// due runs. Returns true only when some copy set was queued.
    /// </summary>
    internal static bool CheckSchedules()
    {
      bool foundRun = false;

      DateTime now = DateTime.Now;

      DateTime next = DateTime.MaxValue;
      ScheduledCopyJob s;
      ReminderNode node;
      if (TryFindNextSchedule(now, out s, out node, false))
      {
        next = s.GetNextRunTime(now);
      }

      if (next != NextRunTime)
      {
        NextRunTime = next;
        if (Config.EnableDataCache)
        {
          if (TimeHelper.HasValue(NextRunTime))
          {
            WriteLog(string.Format(StringTable.GetString687(), NextRunTime) + node.GetKindLabel() + StringTable.GetString688() + node.GetDisplayPath() + StringTable.GetString689() + CopyModeExtensions.GetCopyModeLabel(s.CopyMode) + StringTable.GetString150());
          }
          else
          {
            WriteLog(StringTable.GetString690());
          }
        }
      }

      List<AbsoluteCopySet> addThese = processSchedules(now);
      if (addThese.Count > 0)
      {
        CopySessions.Enqueue(addThese);
        foundRun = true;
      }

      return foundRun;
    }

    /// <summary>
    /// Linear scan for the enabled reminder with the earliest next run time; ties keep the first
    /// one found. Candidates failing TimeHelper.HasValue are never chosen, and wakeOnly limits the
    /// scan to WakeToRun reminders.
    /// </summary>
    internal static bool TryFindNextSchedule(DateTime now, out ScheduledCopyJob s, out ReminderNode node, bool wakeOnly = false)
    {
      s = null;
      node = null;

      foreach (ReminderNode item in CopyRegistry.FlatEntries())
      {
        if (item.IsScheduled())
        {
          foreach (ScheduledCopyJob reminder in item.GetReminders())
          {
            if (reminder.Enabled)
            {
              if (!wakeOnly || reminder.WakeToRun)
              {
                DateTime check = reminder.GetNextRunTime(now);
                if (s == null || check < s.GetNextRunTime(now))
                {
                  if (TimeHelper.HasValue(check))
                  {
                    s = reminder;
                    node = item;
                  }
                }
              }
            }
          }
        }
      }

      return (s != null);
    }

    /// <summary>
    /// Returns MaxValue when no reminder qualifies.
    /// </summary>
    internal static DateTime GetNextRunTime(DateTime now)
    {
      DateTime result = DateTime.MaxValue;

      ScheduledCopyJob scheduleItem;
      ReminderNode node;
      if (TryFindNextSchedule(now, out scheduleItem, out node, false))
      {
        result = scheduleItem.GetNextRunTime(now);
      }

      return result;
    }

    /// <summary>
    /// Arms the wake timer only for a wake time at least one minute away that differs from the one
    /// already set. A nearer time is logged once through lastShownScheduleTime, and when no
    /// wake-enabled job exists the timer is cancelled.
    /// </summary>
    internal static void NotifyNextRun(DateTime now)
    {
      DateTime wakeTime = DateTime.MaxValue;

      ScheduledCopyJob scheduleItem;
      ReminderNode node;
      if (TryFindNextSchedule(now, out scheduleItem, out node, true))
      {
        wakeTime = scheduleItem.GetNextRunTime(now);
      }

      if (TimeHelper.HasValue(wakeTime) && scheduleItem.WakeToRun)
      {
        if (WakeTimer.GetWakeTime() != wakeTime)
        {
          if (wakeTime >= DateTime.Now.AddMinutes(1))
          {
            if (WakeTimer.ScheduleWakeUp(wakeTime) && Config.EnableDataCache)
            {
              WriteLog(StringTable.GetString691() + wakeTime.ToString() + StringTable.GetString158());
            }
          }
          else if (wakeTime != lastShownScheduleTime && Config.EnableDataCache)
          {
            WriteLog(StringTable.GetString692() + wakeTime.ToString() + StringTable.GetString693());
            lastShownScheduleTime = wakeTime;
          }
        }
      }
      else if (WakeTimer.CancelWakeUp() && Config.EnableDataCache)
      {
        WriteLog(StringTable.GetString694());
      }
    }

    /// <summary>
    /// Both checks are evaluated on every call, since each runs before the results are combined, so
    /// runs may be saved and records deleted each time.
    /// </summary>
    internal static bool HasPendingWork()
    {
      bool unsentCopies = HasPendingCopies();
      bool overLimit = EnforceSizeLimit();
      return unsentCopies | overLimit;
    }

    /// <summary>
    /// Uses |= so every copy set gets SaveUnsavedRuns even after one returns true; sets inside
    /// groups receive their link's subpath and standalone sets an empty string.
    /// </summary>
    internal static bool HasPendingCopies()
    {
      bool unsentFound = false;
      foreach (AbsoluteCopySet acs in CopyRegistry.AbsoluteCopySets)
      {
        unsentFound |= acs.SaveUnsavedRuns(string.Empty);
      }
      foreach (CopyGroup group in CopyRegistry.CopyGroups)
      {
        foreach (CopySetLink link in group.Links)
        {
          unsentFound |= link.CopySet.SaveUnsavedRuns(link.SubPath);
        }
      }
      return unsentFound;
    }

    /// <summary>
    /// Runs under Config.SyncRoot. Runs from the registry's absolute copy sets are sorted by Name,
    /// descending, and their sizes are summed, with the limit converted as MB times 1024*1024 (100
    /// gives 104,857,600). Once the running total passes it, every later run is deleted, because
    /// the total keeps growing, unless it is the last by name among its parent's runs for the same
    /// link subpath. A run is deleted only if LoadResults returns true.
    /// </summary>
    internal static bool EnforceSizeLimit()
    {
      bool trimmedAny = false;

      lock (Config.SyncRoot)
      {
        if (Config.RunHistorySpaceLimitEnabled)
        {
          List<CopyItem2> allRuns = new List<CopyItem2>();

          foreach (AbsoluteCopySet copySet in CopyRegistry.AbsoluteCopySets)
          {
            allRuns.AddRange(copySet.GetRuns());
          }
          allRuns = allRuns.OrderByDescending(iv => iv.Name).ToList<CopyItem2>();

          long totalSize = 0;
          long limit = Config.RunHistorySpaceLimit.SizeLimitInMB;
          long max = limit * 1024L * 1024L;

          foreach (CopyItem2 run in allRuns)
          {
            totalSize += run.Size;
            if (totalSize > max)
            {
              List<CopyItem2> sameLinkRuns = run.Parent.GetJobs(run.LinkSubPath);
              sameLinkRuns = sameLinkRuns.OrderBy(iv => iv.Name).ToList<CopyItem2>();
              if (run != sameLinkRuns.Last())
              {
                trimmedAny = true;

                if (Config.LogNextScheduledRunTime)
                  WriteLog(string.Format(StringTable.GetString695(), limit));

                if (run.Parent.LoadResults(run))
                  run.DeleteRecord(Config.LogNextScheduledRunTime);
              }
            }
          }
        }
      }

      return trimmedAny;
    }

    internal static bool IsWorkingOn(CopyItem item)
    {
      foreach (AbsoluteCopySet acs in CopyRegistry.AbsoluteCopySets)
      {
        if (acs.IsRunning())
        {
          if (acs.GetSourceItem() == item || acs.GetTargetItem() == item)
            return true;
        }
      }
      foreach (CopyGroup group in CopyRegistry.CopyGroups)
      {
        foreach (CopySetLink link in group.Links)
        {
          AbsoluteCopySet acs = link.CopySet;
          if (acs != null && acs.IsRunning())
          {
            if (acs.GetSourceItem() == item || acs.GetTargetItem() == item)
              return true;
          }
        }
      }
      return false;
    }

    internal static void DisconnectCredentials(bool showSplashMessage = false)
    {
      // Holds the lock on the registry's credential list while each group is deactivated.
      List<CopyGroup2> groups = CopyRegistry.Credentials;
      lock (groups)
      {
        foreach (CopyGroup2 group in groups)
        {
          group.SetActive(false);
          if (showSplashMessage)
            SplashScreen.ShowMessage(StringTable.GetString696() + group.Prefix + StringTable.GetString697());
        }
      }
    }

    private static string SettingsFilePath
    {
      get { return Path.Combine(settingsFolder, StringTable.GetString698()); }
    }

    private static string ConfigFilePath
    {
      get { return Path.Combine(configFolder, StringTable.GetString698()); }
    }

    internal static string ScratchFolder
    {
      get { return Path.Combine(workPath, StringTable.GetString699()); }
    }

    internal static string StagingFolder
    {
      get { return Path.Combine(workPath, StringTable.GetString700()); }
    }

    internal static string GetSiloRoot()
    {
      return siloPath;
    }

    internal static string GetTempRoot()
    {
      return tempPath;
    }

    internal static string GetLogRoot()
    {
      return logFolderPath;
    }

    internal static string GetExportRoot()
    {
      return exportPath;
    }

    #region Logging and user alerts

    internal static void LogFormat(string entry, params object[] args)
    {
      WriteLog(string.Format(entry, args));
    }

    /// <summary>
    /// Maintains log results
    /// </summary>
    internal static void WriteLog(string entry)
    {
      // The entry first goes through a regular-expression replacement whose pattern and
      // replacement both come from StringTable.
      entry = Regex.Replace(entry, StringTable.GetString701(), StringTable.GetString520());

      string logEntry = TimeHelper.FormatForDisplay(DateTime.Now) + StringTable.GetString434() + entry;
      if (logEntry == lastPrompt)
        return;

      lastPrompt = logEntry;

      if (LogOpen && LogWriter != null)
      {
        try
        {
          // The lock serializes writers across threads. The listener event fires after the lock is
          // released, and exceptions from the writer or from listeners are swallowed.
          lock (LogWriter)
          {
            LogHistory.Add(logEntry);
            LogWriter.WriteLine(logEntry);
            LogWriter.Flush();
          }
          fireLogEvent(new LogWriteArgs(logEntry));
        }
        catch (Exception)
        {
          //Serious error: keep processing, but may have problems with log data
        }
      }
    }

    internal static void LogAndNotify(string entry)
    {
      WriteLog(entry);
      RaiseStatus(entry);
    }

    internal static void AddLogListener(EventHandler<LogWriteArgs> e)
    {
      LogMessage += e;
    }

    internal static void RemoveLogListener(EventHandler<LogWriteArgs> e)
    {
      LogMessage -= e;
    }

    private static void fireLogEvent(LogWriteArgs e)
    {
      LogMessage?.Invoke(null, e);
    }

    internal static void ReportVerboseStatus()
    {
      WriteLog(StringTable.GetString702() + (Config.LogNextScheduledRunTime ? StringTable.GetString704() : StringTable.GetString703()) + StringTable.GetString158());
    }

    internal static void ReportAlarmStatus()
    {
      WriteLog(StringTable.GetString705() + (Config.EnableDataCache ? StringTable.GetString704() : StringTable.GetString703()) + StringTable.GetString158());
    }

    internal static void AddStateChangedListener(EventHandler<EventArgs> e)
    {
      StateChanged += e;
    }

    internal static void RemoveStateChangedListener(EventHandler<EventArgs> e)
    {
      StateChanged -= e;
    }

    internal static void RaiseStateChanged()
    {
      StateChanged?.Invoke(null, new EventArgs());
    }

    internal static void AddRunChangedListener(EventHandler<NodeBinding> e)
    {
      RunChanged += e;
    }

    internal static void RemoveRunChangedListener(EventHandler<NodeBinding> e)
    {
      RunChanged -= e;
    }

    internal static void RaiseRunEvent(ReminderNode node, ScheduledCopyJob reminder, ItemSourceKind kind)
    {
      RunChanged?.Invoke(null, new NodeBinding(node, reminder, kind));
    }

    internal static void AddStatusListener(EventHandler<InfoEventArgs> e)
    {
      StatusMessage += e;
    }

    internal static void RemoveStatusListener(EventHandler<InfoEventArgs> e)
    {
      StatusMessage -= e;
    }

    internal static void RaiseStatus(string message)
    {
      StatusMessage?.Invoke(null, new InfoEventArgs(message));
    }

    /// <summary>
    /// Checks registration, key validity, expiry and revocation in that order and throws
    /// ApplicationException at the first failure; every failure except the first is also logged.
    /// </summary>
    internal static License LoadLicense()
    {
      if (!LicenseService.IsProgramRegistered())
      {
        throw new System.ApplicationException(StringTable.GetString706());
      }
      else
      {
        string key = LicenseService.GetLicenseKey(StringTable.GetString161());
        if (!LicenseService.CheckLicenseKey(key, StringTable.GetString161()))
        {
          string msg = StringTable.GetString707();
          WriteLog(msg);
          throw new System.ApplicationException(msg);
        }
        else
        {
          License result = new License(key);

          if (result.expirationDate < System.DateTime.Now)
          {
            string msg = StringTable.GetString708() + result.expirationDate.ToShortDateString() + StringTable.GetString158();
            WriteLog(msg);
            throw new System.ApplicationException(msg);
          }
          else if (result.licenseKeyStatus == License.Validation.Revoked)
          {
            string msg = StringTable.GetString709();
            WriteLog(msg);
            throw new System.ApplicationException(msg);
          }
          else
          {
            return result;
          }
        }
      }
    }

    /// <summary>
    /// Makes the same checks as LoadLicense, but ends the current process instead of throwing.
    /// </summary>
    internal static void EnforceLicense()
    {
      if (!LicenseService.IsProgramRegistered())
      {
        System.Diagnostics.Process.GetCurrentProcess().Kill();
      }
      else
      {
        string key = LicenseService.GetLicenseKey(StringTable.GetString161());
        if (!LicenseService.CheckLicenseKey(key, StringTable.GetString161()))
        {
          System.Diagnostics.Process.GetCurrentProcess().Kill();
        }
        else
        {
          License license = new License(key);

          if (license.expirationDate < System.DateTime.Now)
          {
            System.Diagnostics.Process.GetCurrentProcess().Kill();
          }
          else if (license.licenseKeyStatus == License.Validation.Revoked)
          {
            System.Diagnostics.Process.GetCurrentProcess().Kill();
          }
        }
      }
    }

    internal static void LogLicenseDetails(License license)
    {
      WriteLog(StringTable.GetString710() + license.name + StringTable.GetString711() + (!string.IsNullOrEmpty(license.organization) ? license.organization : StringTable.GetString712()) + StringTable.GetString713() + license.maxCopiesExpanderMayHold().ToString() + StringTable.GetString714() + (license.hasExpired() ? StringTable.GetString715() : license.expirationDate.ToShortDateString()) + StringTable.GetString33() + (!string.IsNullOrEmpty(license.note) ? StringTable.GetString716() + license.note : StringTable.GetString10()));
    }

    /// <summary>
    /// Console.Beep takes a frequency in hertz and a duration in milliseconds; the two tones sound
    /// only when Config is loaded, CopyJournalShowFutureRuns is set and the main form is not in the
    /// foreground.
    /// </summary>
    internal static void BeepWarning()
    {
      if (Config != null && Config.CopyJournalShowFutureRuns && !MainForm.IsInForeground())
      {
        System.Console.Beep(800, 200);
        System.Console.Beep(1000, 200);
      }
    }

    internal static void BeepNotice(bool onlyInBackground = true)
    {
      if (Config != null && Config.CopyJournalShowFutureRuns)
      {
        if (!onlyInBackground || !MainForm.IsInForeground())
          System.Console.Beep(700, 200);
      }
    }

    #endregion Logging and user alerts
    #endregion Functions
  }
}
