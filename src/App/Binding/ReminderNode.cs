using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Resources;
using System.Windows.Forms;

using BitCopy;
using Support;

namespace App.Binding
{
    /// <summary>
    /// Knoten für einen CopySet, eine Gruppe oder eine Verknüpfung.
    /// </summary>
    internal class ReminderNode : CopyNodeBase
    {
        #region Konstruktoren

        /// <summary>
        /// Initialisiert ein neue Instanz dieser Klasse.
        /// </summary>
        /// <param name="copySet">Der Quellpfad für diesen Node.</param>
        internal ReminderNode(CopySet copySet) : base(copySet)
        {
        }

        /// <summary>
        /// Initialisiert ein neue Instanz dieser Klasse.
        /// </summary>
        /// <param name="group">Das zuzuweisende Objekt vom Typ CopyGroup.</param>
        internal ReminderNode(CopyGroup group) : base (group)
        {
        }

        /// <summary>
        /// Initialisiert ein neue Instanz dieser Klasse.
        /// </summary>
        /// <param name="link">Das zuzuweisende Objekt vom Typ CopySetLink.</param>
        internal ReminderNode(CopySetLink link) : base (link)
        {
        }

        #endregion

        #region P/I-Methoden

        /// <summary>
        /// Liefert den übergeordneten Knoten.
        /// </summary>
        /// <returns></returns>
        internal ReminderNode GetParent()
        {
            // A copy set with a parent and a link are the only cases with a parent node, so a
            // group, and a copy set whose Parent is null, act as top-level nodes and return null
            // here.
            switch (this.target)
            {
                // CopySet
                case CopySet copySet when copySet.Parent != null:
                    // Each call builds a new wrapper, so nodes for the same object are never the
                    // same instance; compare them by GetTarget() rather than by reference.
                    return new ReminderNode(copySet.Parent);
                // Verknüpfung
                case CopySetLink link:
                    // A link always leads up to its group, even when the group lies elsewhere in
                    // the copy set tree.
                    return new ReminderNode(link.Group);
            }

            // Höchste Ebene, es gibt keinen Parent mehr.
            return null;
        }

        /// <summary>
        /// Liefert die Auflistung der untergeordneten Knoten.
        /// </summary>
        internal IEnumerable<ReminderNode> GetChildren()
        {
            // A group yields its links and a copy set yields its children; a link always yields
            // nothing, so links are always leaves of this tree.
            switch (this.target)
            {
                // Gruppe
                case CopyGroup group:
                    foreach (CopySetLink link in group.Links)
                    {
                        yield return new ReminderNode(link);
                    }
                    break;

                // CopySet
                case CopySet copySet:
                    foreach (var relativeCopySet in copySet.Children)
                    {
                        yield return new ReminderNode(relativeCopySet);
                    }
                    break;
            }
        }

        /// <summary>
        /// Liefert die Auflistung der Verknüpfungen einer Gruppe.
        /// </summary>
        internal IEnumerable<ReminderNode> GetItemChildren()
        {
            // Unlike GetChildren, only groups yield entries here, so the children of a copy set
            // are always left out.
            switch (this.target)
            {
                // Gruppe
                case CopyGroup group:
                    foreach (CopySetLink link in group.Links)
                    {
                        yield return new ReminderNode(link);
                    }
                    break;
            }
        }

        /// <summary>
        /// Liefert den höchsten Parent.
        /// </summary>
        internal ReminderNode GetRoot()
        {
            // GetParent allocates a new node on each call, so each step of this walk builds two
            // wrappers; for a link the walk ends at its group.
            var currentNode = this;
            while (currentNode.GetParent() != null)
            {
                currentNode = currentNode.GetParent();
            }

            return currentNode;
        }

        /// <summary>
        /// Liefert den Markierungszustand des Knotens.
        /// </summary>
        internal bool IsExpanded()
        {
            // Leaf cases count as checked: a copy set with exactly one node from CountNodes, a
            // group without links, and every link. So AllExpanded never fails on such a leaf,
            // whatever its Expanded flag says.
            switch (this.GetTarget())
            {
                case CopySet copySet:
                    return copySet.Expanded || copySet.CountNodes == 1;
                case CopyGroup group:
                    return group.Expanded || group.Links.Count == 0;
                default:
                    return true;
            }
        }

        /// <summary>
        /// Setzt den Markierungszustand des Knotens.
        /// </summary>
        internal void SetExpanded(bool value)
        {
            // Links have no Expanded flag, so setting the expanded state on a link node is silently
            // ignored.
            switch (this.GetTarget())
            {
                case CopySet copySet:
                    copySet.Expanded = value;
                    break;
                case CopyGroup group:
                    group.Expanded = value;
                    break;
            }
        }

        /// <summary>
        /// Liefert True wenn der Knoten und alle untergeordneten Knoten markiert sind.
        /// </summary>
        internal bool AllExpanded()
        {
            // Stops at the first unchecked node, so an empty subtree reports only this node's own
            // state.
            bool result = IsExpanded();
            if (result)
            {
                foreach (ReminderNode subNode in this.GetChildren())
                {
                    result = subNode.AllExpanded();
                    if (!result) break;
                }
            }

            return result;
        }

        /// <summary>
        /// Setzt den Markierungszustand auf untergeordnete Knoten.
        /// </summary>
        /// <param name="value">Der zu setzende Markierungszustand.</param>
        /// <param name="directChildrenOnly">Wenn True werden nur die direkt untergeordneten Knoten gesetzt, ansonsten rekursiv alle.</param>
        internal void SetExpandedRecursive(bool value, bool directChildrenOnly = false)
        {
            // True keeps this to direct children, and false, the default, recurses through every
            // level.
            foreach (ReminderNode subNode in this.GetChildren())
            {
                subNode.SetExpanded(value);
                if (!directChildrenOnly)
                {
                    subNode.SetExpandedRecursive(value, directChildrenOnly);
                }
            }
        }

        /// <summary>
        /// Sets this node first and then its whole subtree, because SetExpandedRecursive never
        /// touches the node it is called on.
        /// </summary>
        internal void SetExpandedWithSubtree(bool value)
        {
            this.SetExpanded(value);
            this.SetExpandedRecursive(value, false);
        }

        internal void ExpandAncestors()
        {
            // Marks every ancestor as checked, but leaves this node itself unchanged.
            ReminderNode currentNode = this;
            while (currentNode != null && currentNode.GetParent() != null)
            {
                currentNode = currentNode.GetParent();
                currentNode.SetExpanded(true);
            }
        }

        /// <summary>
        /// Liefert True wenn die Node das Root-Element ist.
        /// </summary>
        internal bool IsSameOwner()
        {
            // True only when the root reached through GetParent wraps the same object as this
            // node, compared by reference, since GetRoot returns a new wrapper.
            return this.GetRoot().GetTarget() == this.GetTarget();
        }
        /// <summary>
        /// Liefert True wenn die Node entweder nur absolut oder global geplant werden kann.
        /// </summary>
        internal bool HasSchedule()
        {
            // Whether a node can be scheduled depends only on its kind, not on whether any
            // reminders are actually set.
            return this.IsAbsoluteCopySet() || this.IsGroup() || this.IsLink();
        }

        /// <summary>
        /// Liefert die Liste der Planungsintervalle
        /// </summary>
        internal List<ScheduledCopyJob> GetReminders()
        {
            // A relative copy set has no reminder list, so the result is null for it, and callers
            // that add, remove or enumerate without a check will then throw.
            List<ScheduledCopyJob> intervalList = null;
            switch (this.target)
            {
                case AbsoluteCopySet absoluteCopySet:
                    intervalList = absoluteCopySet.Reminders;
                    break;
                case CopyGroup group:
                    intervalList = group.Reminders;
                    break;
                case CopySetLink link:
                    intervalList = link.Reminders;
                    break;
            }

            return intervalList;
        }

        /// <summary>
        /// Erzeugt ein neues standardmäßiges Planungsintervall und fügt es in die Liste der Planungsintervalle zum zugehörigen Objekt hinzu.
        /// </summary>
        internal ScheduledCopyJob AddDefaultReminder()
        {
            // New reminders default to a six-hour interval and take over the node's last copy
            // mode.
            ScheduledCopyJob interval = new ScheduledCopyJob(TimeSpan.FromHours(6)) { CopyMode = GetCopyMode() };
            return AttachReminder(interval);
        }

        internal ScheduledCopyJob AttachReminder(ScheduledCopyJob interval)
        {
            GetReminders().Add(interval);
            return interval;
        }

        internal void RemoveReminder(ScheduledCopyJob interval)
        {
            ScheduledCopyJob.RemoveJob(GetReminders(), interval);
        }

        /// <summary>
        /// Liefert den Startzeitpunkt.
        /// </summary>
        internal DateTime GetStartTime()
        {
            // DateTime.MinValue means the node kind has no start time, for example a relative copy
            // set.
            var date = DateTime.MinValue;

            switch (this.GetTarget())
            {
                case AbsoluteCopySet absoluteCopySet:
                    date = absoluteCopySet.StartTime;
                    break;
                case CopyGroup group:
                    date = group.StartTime;
                    break;
                case CopySetLink link:
                    date = link.StartTime;
                    break;
            }

            return date;
        }

        /// <summary>
        /// Setzt den Startzeitpunkt.
        /// </summary>
        internal void SetStartTime(DateTime date)
        {
            switch (this.GetTarget())
            {
                case AbsoluteCopySet absoluteCopySet:
                    absoluteCopySet.StartTime = date;
                    break;
                case CopyGroup group:
                    group.StartTime = date;
                    break;
                case CopySetLink link:
                    link.StartTime = date;
                    break;
            }
        }

        /// <summary>
        /// Liefert den Endzeitpunkt.
        /// </summary>
        internal DateTime GetEndTime()
        {
            // DateTime.MinValue means the node kind has no end time.
            DateTime date = DateTime.MinValue;

            switch (this.GetTarget())
            {
                case AbsoluteCopySet absoluteCopySet:
                    date = absoluteCopySet.EndTime;
                    break;
                case CopyGroup group:
                    date = group.EndTime;
                    break;
                case CopySetLink link:
                    date = link.EndTime;
                    break;
            }

            return date;
        }

        /// <summary>
        /// Setzt den Endzeitpunkt.
        /// </summary>
        internal void SetEndTime(DateTime date)
        {
            switch (this.GetTarget())
            {
                case AbsoluteCopySet absoluteCopySet:
                    absoluteCopySet.EndTime = date;
                    break;
                case CopyGroup group:
                    group.EndTime = date;
                    break;
                case CopySetLink link:
                    link.EndTime = date;
                    break;
            }
        }

        /// <summary>
        /// Liefert den letzten Kopiermodus.
        /// </summary>
        internal CopySet.CopyMode GetCopyMode()
        {
            // CopyMode.None is returned for node kinds that keep no last copy mode.
            CopySet.CopyMode copyMode = CopySet.CopyMode.None;

            switch (this.GetTarget())
            {
                case AbsoluteCopySet absoluteCopySet:
                    copyMode = absoluteCopySet.LastCopyMode;
                    break;
                case CopyGroup group:
                    copyMode = group.LastCopyMode;
                    break;
                case CopySetLink link:
                    copyMode = link.LastCopyMode;
                    break;
            }

            return copyMode;
        }

        /// <summary>
        /// Setzt den letzten Kopiermodus.
        /// </summary>
        internal void SetCopyMode(CopySet.CopyMode copyMode)
        {
            switch (this.GetTarget())
            {
                case AbsoluteCopySet absoluteCopySet:
                    absoluteCopySet.LastCopyMode = copyMode;
                    break;
                case CopyGroup group:
                    group.LastCopyMode = copyMode;
                    break;
                case CopySetLink link:
                    link.LastCopyMode = copyMode;
                    break;
            }
        }

        /// <summary>
        /// Liefert die Zeitpunkte der Planungsintervalle ab jetzt für die nächste angegebene Zeitperiode.
        /// </summary>
        internal List<FutureRun> CreateOccurrences(TimeSpan timeSpan)
        {
            // The result is an empty list when the node or its root is disabled, or when the span
            // is zero or negative.
            List<FutureRun> list = new List<FutureRun>();

            if (this.IsScheduled())
            {
                // The look-ahead is capped at one year; a ten-year request yields the same runs as
                // 365 days.
                TimeSpan span = TimeSpan.FromDays(365);
                if (timeSpan > span)
                {
                    timeSpan = span;
                }

                if (timeSpan > TimeSpan.Zero)
                {
                    DateTime date = DateTime.Now + timeSpan;

                    foreach (ScheduledCopyJob interval in GetReminders())
                    {
                        if (interval.Enabled)
                        {
                            // Each enabled reminder starts one second from now, so a run due at
                            // the current instant is left out.
                            DateTime date2 = DateTime.Now.AddSeconds(1);
                            while (date2 < date)
                            {
                                // The loop moves forward only as far as GetNextRunTime does; a
                                // reminder that returns the same time again would never reach the
                                // end of the window.
                                date2 = interval.GetNextRunTime(date2);
                                if (date2 >= date)
                                {
                                    break;
                                }

                                bool flag = false;

                                // Run times already listed by an earlier reminder are skipped, so
                                // two reminders firing at the same moment give a single entry.
                                // This is a linear search, so the cost grows with the square of
                                // the number of runs.
                                foreach (FutureRun item in list)
                                {
                                    if (item.RunTime == date2)
                                    {
                                        flag = true;
                                        break;
                                    }
                                }

                                if (!flag)
                                {
                                    FutureRun futureRun = new FutureRun
                                    {
                                        DisplayPath = GetDisplayPath(),
                                        TargetId = GetTargetId(),
                                        FrequencyText = interval.Frequency.GetTypeKey(),
                                        CopyMode = interval.CopyMode,
                                        Verify = interval.Verify,
                                        WakeToRun = interval.WakeToRun,
                                        RunTime = date2
                                    };

                                    list.Add(futureRun);
                                }
                            }
                        }
                    }
                }
            }

            return list;
        }

        /// <summary>
        /// Liefert die Anzahl eventueller automatischer Vorgänge nach einem Zeitraum von Tagen.
        /// </summary>
        /// <param name="days">Anzahl an Tagen.</param>
        /// <returns>Anzahl der automatischen Vorgänge.</returns>
        internal int CountOccurrences(int days)
        {
            // Each reminder adds its runs per repetition times the frequency count for the given days.
            // Disabled reminders keep a factor of zero and add nothing.
            int num = 0;
            
            if (this.IsScheduled())
            {
                foreach (ScheduledCopyJob interval in GetReminders())
                {
                    int num2 = 0;

                    if (interval.Enabled)
                    {
                        if (interval.RepeatEnabled)
                        {
                            // The span from the start time to the repeat end is measured in
                            // minutes; for example, 120 minutes with a 30-minute repeat interval
                            // gives 4 runs per occurrence.
                            TimeSpan span = interval.RepeatUntil.Subtract(interval.StartTime);
                            if (span.TotalMinutes > 1.0)
                            {
                                // The division rounds down. A zero repeat interval gives infinity,
                                // whose cast to int is not checked here.
                                num2 = (int)(span.TotalMinutes / interval.RepeatInterval.TotalMinutes);
                            }
                        }

                        // Whether repeat is off or the span is under a minute, each enabled
                        // reminder still counts at least once.
                        if (num2 == 0)
                        {
                            num2 = 1;
                        }
                    }

                    num += (num2 * interval.Frequency.CountOccurrences(days));
                }
            }

            return num;
        }

        /// <summary>
        /// Liefert True wenn der Knoten und sein Root-Knoten aktiv sind.
        /// </summary>
        internal bool IsScheduled()
        {
            // A disabled root switches off scheduling for every node beneath it, even when the
            // node itself is enabled.
            return this.IsEnabled() && this.GetRoot().IsEnabled();
        }

        internal string GetNextTimeText()
        {
            if (this.HasSchedule() && this.IsScheduled())
            {
                // An empty string means no schedule is possible, the node is inactive, or no valid
                // next run exists.
                var timeStamp = ScheduledCopyJob.GetEarliestNextRun(this.GetReminders(), DateTime.Now);
                if (TimeHelper.HasValue(timeStamp))
                    return TimeHelper.FormatForDisplay(timeStamp);
            }

            return String.Empty;
        }

        internal bool IsCopyable()
        {
            bool ok = true;

            switch (target)
            {
                case CopySet copySet:
                    ok = copySet.IsReady;
                    break;
                case CopySetLink link:
                    ok = link.IsReady();
                    break;
            }

            return ok;
        }

        internal bool IsRunning()
        {
            bool result = false;
            // The root decides first: when it is an absolute copy set, the node's own kind is
            // ignored. Otherwise links and groups check the copy sets they resolve to.
            if (this.GetRoot().target is AbsoluteCopySet root)
            {
                result = root.IsRunning();
            }
            else if (target is CopySetLink link && link.CopySet is AbsoluteCopySet linkedSet)
            {
                result = linkedSet.IsRunning();
            }
            else if (target is CopyGroup group)
            {
                foreach (CopySetLink member in group.Links)
                {
                    if (member.CopySet != null && member.CopySet.IsRunning())
                    {
                        result = true;
                        break;
                    }
                }
                
            }

            return result;
        }

        internal bool HasJob()
        {
            bool result = false;
            // Works like IsRunning: the absolute root comes first, then the resolved
            // copy set of a link, then any link of a group.
            if (this.GetRoot().target is AbsoluteCopySet root)
            {
                result = root.HasJob();
            }
            else if (target is CopySetLink link)
            {
                result = link.CopySet?.HasJob() == true;
            }
            else if (target is CopyGroup group)
            {
                foreach (CopySetLink member in group.Links)
                {
                    if (member.CopySet != null && member.CopySet.HasJob() == true)
                    {
                        result = true;
                        break;
                    }
                }

            }

            return result;
        }

        internal void CancelCopy()
        {
            // Under an absolute root the flag is set only when that root has an absolute copy.
            // Otherwise links and groups set it on every copy set they resolve to, with no such
            // condition.
            if (GetRoot().target is AbsoluteCopySet root && root.HasJob())
            {
                    root.IsCancelled = true;
            }
            else if (GetTarget() is CopyGroup group)
            {
                foreach (CopySetLink link in group.Links)
                {
                    AbsoluteCopySet linkedSet = link.CopySet;
                    if (linkedSet != null)
                    {
                        linkedSet.IsCancelled = true;
                    }
                }
            }
            else if (GetTarget() is CopySetLink link)
            {
                AbsoluteCopySet linkedSet = link.CopySet;
                if (linkedSet != null)
                {
                    linkedSet.IsCancelled = true;
                }
            }
        }

        internal bool IsIdleCopySet()
        {
            // Only copy set nodes can count as idle; links and groups always return false.
            return GetTarget() is CopySet && !this.HasJob();
        }

        /// <summary>
        /// Ermittelt ob die Sperre gesetzt ist.
        /// </summary>
        /// <returns></returns>
        internal bool IsLocked()
        {
            // As in IsRunning, the lock of an absolute root takes priority over the
            // node's own kind.
            if (GetRoot().target is AbsoluteCopySet root)
            {
                return root.Lock.IsBusy();
            }

            switch (target)
            {
                case CopySetLink link:
                    // CopySet is used without a null check here, while it is checked for null
                    // elsewhere.
                    return link.CopySet.Lock.IsBusy();
                case CopyGroup group:
                    foreach (CopySetLink link in group.Links)
                    {
                        if (link.CopySet.Lock.IsBusy())
                        {
                            return true;
                        }
                    }

                    return false;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Setzt oder entfernt die Sperre.
        /// </summary>
        /// <param name="locked">Wenn True gesperrt, ansonsten nicht.</param>
        internal void SetLocked(bool locked)
        {
            // Must match the resolution in IsLocked, so that a lock set here is seen again there.
            if (this.GetRoot().target is AbsoluteCopySet absoluteCopySet)
            {
                absoluteCopySet.Lock.SetBusy(locked);
                return;
            }

            switch (this.target)
            {
                case CopySetLink link:
                    link.CopySet.Lock.SetBusy(locked);
                    break;
                case CopyGroup group:
                    foreach (CopySetLink link in group.Links)
                    {
                        link.CopySet.Lock.SetBusy(locked);
                    }
                    break;
            }
        }

        /// <summary>
        /// Liefert ob Unterverzeichnisse einbezogen werden.
        /// </summary>
        internal bool IncludesSubdirectories()
        {
            // Vorbelegung auf False setzen für den Fall das weder ein CopySet noch eine Verknüpfung angegeben wurde.
            bool virtualFlag = false;

            switch (this.target)
            {
                // CopySet
                case CopySet copySet:
                    virtualFlag = copySet.IncludeSubdirectories;
                    break;

                // Verknüpfung.
                case CopySetLink link:
                    virtualFlag = link.CopySet.IncludeSubdirectories;
                    break;
            }

            return virtualFlag;
        }

        internal void SetIncludesSubdirectories(bool value)
        {
            // Only copy sets store this flag, so for links, which read it from their copy set, the
            // value set here is ignored.
            switch (this.target)
            {
                // CopySet
                case CopySet copySet:
                    copySet.IncludeSubdirectories = value;
                    break;
            }
        }

        /// <summary>
        /// Liefert das Fortschrittsobjekt für diesen CopySet.
        /// </summary>
        internal CopyItem2 GetCurrentJob()
        {
            // A relative copy set has no running job of its own, so it gives null just like a
            // group.
            CopyItem2 progressObject = null;
            switch (GetTarget())
            {
                // CopySet
                case AbsoluteCopySet absoluteCopySet:
                    progressObject = absoluteCopySet.CurrentJob;
                    break;
                // Verknüpfung.
                case CopySetLink link:
                    progressObject = link.CopySet?.CurrentJob;
                    break;
            }
            return progressObject;
        }

        /// <summary>
        /// Liefert den Prozentsatz abgeschlossene Kopiervorgang.
        /// </summary>
        internal int GetProgressPercent()
        {
            // -1 means no running job. 0 means a job is running but no earlier job of the same
            // mode with a duration exists. Otherwise the elapsed time is compared with the last
            // duration; for example, 90 seconds out of 60 gives 150, so the value can go above
            // 100.
            int percent = -1;
            var progress = this.GetCurrentJob();
            if (progress != null)
            {
                CopyItem2 parent = FindJob(progress.Mode);
                if (progress.StartedAt > DateTime.MinValue && parent != null && parent.Duration.TotalSeconds > 0)
                {
                    try
                    {
                        percent = (int)((DateTime.Now - progress.StartedAt).TotalSeconds / parent.Duration.TotalSeconds * 100);
                    }
                    catch (Exception)
                    {
                        
                    }
                }
                else
                    percent = 0;
            }

            return percent;
        }

        /// <summary>
        /// Liefert die seit dem Beginn der gerade laufenden Transaktion vergangene Zeit.
        /// </summary>
        internal TimeSpan GetElapsed()
        {
            // TimeSpan.MinValue, not Zero, marks "not running", so callers have to test for it
            // before display.
            TimeSpan note = TimeSpan.MinValue;

            CopyItem2 progress = this.GetCurrentJob();
            if (progress != null && progress.StartedAt > DateTime.MinValue)
            {
                note = DateTime.Now - progress.StartedAt;
            }

            return note;
        }

        /// <summary>
        /// Liefert das letzte Progress Objekt anhand des Modes.
        /// </summary>
        internal CopyItem2 FindJob(CopySet.CopyMode mode)
        {
            // Takes the newest job of the given mode by timestamp, or null when there is none.
            CopyItem2 progress = this.GetAllJobs().FindAll(item => item.Mode == mode).OrderByDescending(item => item.TimeStamp).ToList().FirstOrDefault();

            return progress;
        }

        internal List<CopyItem2> GetAllJobs()
        {
            var progress = new List<CopyItem2>();

            switch (GetTarget())
            {
                case CopySet copySet:
                    // A copy set always reports the jobs of its absolute root with an empty
                    // subpath, so every copy set in one tree gives the same list.
                    progress =  copySet.Root.GetJobs(String.Empty);
                    break;
                case CopySetLink link:
                    progress = link.CopySet.GetJobs(link.SubPath);
                    break;
                case CopyGroup group:
                    foreach (CopySetLink link in group.Links)
                    {
                        progress.AddRange(link.CopySet.GetJobs(link.SubPath));
                    }
                    break;
            }

            return progress;
        }

        /// <summary>
        /// Liefert ob das Objekt vom Typ CopySet ist.
        /// </summary>
        internal bool IsCopySet2()
        {
            return target is CopySet;
        }

        /// <summary>
        /// Liefert die Anzahl der Einträge des letzten Standes.
        /// </summary>
        internal int GetEntryCount()
        {
            // Vorgabe.
            int num = -1;

            // -1 means never copied, that is, no last copy timestamp, as opposed to a real count
            // of zero.
            switch (target)
            {
                // CopySet
                case CopySet copySet when !TextHelper.IsNullOrEmpty(copySet.Statistics.LastCopyTimestamp):
                    num = copySet.TotalCount;
                    break;
                case CopySetLink link when !TextHelper.IsNullOrEmpty(link.Statistics.LastCopyTimestamp):
                    // Verknüpfung.
                    num = link.Statistics.TotalCount;
                    break;
            }

            return num;
        }

        /// <summary>
        /// Liefert die Dateigröße des letzten Standes der Datensicherung.
        /// </summary>
        internal long GetSize()
        {
            // Vorgabe der Dateigröße.
            long num = -1;

            // -1 means never copied, so it can be told apart from an empty backup of size 0.
            switch (target)
            {
                // CopySet
                case CopySet copySet when !TextHelper.IsNullOrEmpty(copySet.Statistics.LastCopyTimestamp):
                    num = copySet.TotalSize;
                    break;
                case CopySetLink link when !TextHelper.IsNullOrEmpty(link.Statistics.LastCopyTimestamp):
                    // Verknüpfung.
                    num = link.Statistics.TotalSize;
                    break;
            }

            return num;
        }

        /// <summary>
        /// Liefert die Statistik für den CopySet.
        /// </summary>
        internal CopyStatistics GetStatistics()
        {
            // Vorgabe der Statistik.
            CopyStatistics option = null;

            switch (target)
            {
                // CopySet
                case CopySet copySet:
                    option = copySet.Statistics;
                    break;
                case CopySetLink link:
                    // Verknüpfung.
                    option = link.Statistics;
                    break;
            }

            return option;
        }

        /// <summary>
        /// Liefert die Bezeichnung des Dateifilters.
        /// </summary>
        internal string GetFilterUsageLabel()
        {
            var value = string.Empty;

            switch (target)
            {
                // Relativer CopySet.
                case RelativeCopySet relativeCopySet:
                    value = FileFilterExtensions.GetFileFilterLabel(relativeCopySet.FilterUsage);
                    break;
            }

            return value;
        }

        /// <summary>
        /// Liefert das Filtermuster des CopySet.
        /// </summary>
        internal string GetFilterPattern()
        {
            var value = string.Empty;

            switch (target)
            {
                // CopySet.
                case CopySet copySet:
                    value = copySet.FilterPattern;
                    break;
            }

            return value;
        }

        /// <summary>
        /// Sperrt/Entsperrt den Ablauf der Datensicherung.
        /// </summary>
        internal void SetCopyEnabled(bool value, bool includeSelf)
        {
            // "includeSelf" only decides whether this node's own flag is set;
            // the children of a copy set and the links of a group are always set either way.
            switch (this.target)
            {
                // CopySet
                case CopySet copySet:
                    if (includeSelf)
                    {
                        copySet.Enabled = value;
                    }

                    foreach (RelativeCopySet relativeCopySet in copySet.Children)
                    {
                        relativeCopySet.SetEnabledRecursive(value, true);
                    }
                    break;

                // Gruppe.
                case CopyGroup group:
                    if (includeSelf)
                    {
                        group.Enabled = value;
                    }

                    foreach (CopySetLink link in group.Links)
                    {
                        link.Enabled = value;
                    }
                    break;

                // Verknüpfung.
                case CopySetLink link:
                    if (includeSelf)
                    {
                        link.Enabled = value;
                    }
                    break;
            }

            // Raised after every call, even when the target kind changed nothing.
            CopyScheduler.RaiseStateChanged();
        }

        /// <summary>
        /// Liefert die Anzahl der einzelnen Verzeichnisbereiche, die aktiviert sind.
        /// </summary>
        internal int CountEnabled()
        {
            // Vorgabe
            int amount = 0;

            switch (target)
            {
                // A copy set counts itself and its whole subtree; a group counts itself and its
                // direct links, one each.
                case CopySet copySet:
                    // CopySet.
                    amount = copySet.Enabled ? 1 : 0;
                    foreach(CopySet child in copySet.Children)
                    {
                        amount += child.CountEnabled;
                    }
                    break;
                case CopyGroup group:
                    // Gruppe.
                    amount = group.Enabled ? 1 : 0;
                    foreach (CopySetLink link in group.Links)
                    {
                        amount += link.Enabled ? 1 : 0;
                    }
                    break;
                case CopySetLink link:
                    // Verknüpfung.
                    amount = link.Enabled ? 1 : 0;
                    break;
            }

            return amount;
        }

        /// <summary>
        /// Testet die Quell- sowie den Zielpfadeinträge und ob der Zielpfadname gültig ist.
        /// </summary>
        internal void VerifySources(bool isNew)
        {
            // It only starts source verification; isNew is passed on unchanged.
            switch (target)
            {
                // CopySet
                case CopySet copySet:
                    copySet.VerifySource(isNew);
                    break;
                // Verknüpfung.
                case CopySetLink link:
                    link.VerifySources(isNew);
                    break;
                // Gruppe.
                case CopyGroup group:
                    group.VerifySources(isNew);
                    break;
            }
        }

        /// <summary>
        /// Liefert für einen CopySet einen Knoten mit der Kopie seines absoluten CopySet.
        /// </summary>
        /// <returns></returns>
        internal ReminderNode GetRootCopyNode()
        {
            ReminderNode parent = null;

            switch(this.GetTarget())
            {
                // CopySet
                case CopySet copySet:
                    // Returns a node around a copy of the absolute root, not around this copy set,
                    // so edits on the result do not reach the live tree. Other kinds return this
                    // same node.
                    parent = new ReminderNode(copySet.Root.CreateCopy());
                    break;

                default:
                    parent = this;
                    break;
            }

            return parent;
        }

        /// <summary>
        /// Übergibt die Verzeichnisprüfungen des Objekts an das Register.
        /// </summary>
        internal void CollectErrors()
        {
            // Only path-time checks are handed on; other kinds of check, as well as null, are
            // skipped.
            CopySetRegistry settings = CopyScheduler.CopyRegistry;

            switch(this.GetTarget())
            {
                case AbsoluteCopySet absoluteCopySet:
                    if (absoluteCopySet.GetSourceItem() != null)
                    {
                        if (absoluteCopySet.GetSourceItem() is PathTimeCheck dayValue)
                        {
                            settings.CheckTimeDifferences(dayValue);
                        }
                    }

                    if (absoluteCopySet.GetTargetItem() != null)
                    {
                        if (absoluteCopySet.GetTargetItem() is PathTimeCheck dayValue)
                        {
                            settings.CheckTimeDifferences(dayValue);
                        }
                    }
                    break;
                case CopySetLink link:
                    if (link.GetSourceItem() != null)
                    {
                        if (link.GetSourceItem() is PathTimeCheck dayValue)
                        {
                            settings.CheckTimeDifferences(dayValue);
                        }
                    }

                    if (link.GetTargetItem() != null)
                    {
                        if (link.GetTargetItem() is PathTimeCheck dayValue)
                        {
                            settings.CheckTimeDifferences(dayValue);
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Entfernt die Planungsintervalle, die zum angegebenen Zeitpunkt abgelaufen sind.
        /// </summary>
        internal void RemoveExpired(DateTime cutoff)
        {
            // Matching entries are gathered first and removed afterwards, because removing them
            // while enumerating intervalList would throw.
            List<ScheduledCopyJob> intervalList = GetReminders();

            bool atleastone = false;

            if (intervalList != null)
            {
                List<ScheduledCopyJob> deleteList = intervalList.FindAll(item => item.IsPastDue(cutoff));
                foreach (ScheduledCopyJob interval in deleteList)
                {
                    intervalList.Remove(interval);
                    // Every removed reminder raises its own event with the node and that reminder;
                    // the state-changed event fires once at the end, and only when something was
                    // removed.
                    CopyScheduler.RaiseRunEvent(this, interval, ItemSourceKind.Recycle);
                    atleastone = true;

                }

                if (atleastone)
                {
                    CopyScheduler.RaiseStateChanged();
                }
            }
        }

        #endregion
    }
}
