using System;
using System.Collections.Generic;
using System.IO;
using App.Binding;
using Support;

namespace BitCopy
{
    /// <summary>
    /// The root of a copy set tree: a named rule with a source and a target location, its own
    /// reminders and the state of its runs. Its SourcePath and TargetPath are relative to the two
    /// locations; a rooted path stays as it is until the registry finds a location for it.
    /// </summary>
    internal partial class AbsoluteCopySet : CopySet
    {
        #region Private consts

        private const char FIELD_SEPARATOR = '|';
        private const string NameKey = "name";
        private const string IdKey = "id";
        private const string SourceItemKey = "sourceItem";
        private const string TargetItemKey = "targetItem";
        private const string LastCopyModeKey = "lastCopyMode";
        private const string ReminderKey = "reminder";

        #endregion Private consts

        #region Internal variables

        internal string Name = string.Empty;
        internal string Id = CopyScheduler.CreateUniqueId();

        /// <summary>
        /// The Key() of the source and target locations, kept so they can be found again after
        /// loading.
        /// </summary>
        internal string SourceKey = string.Empty;
        internal string TargetKey = string.Empty;

        internal List<ScheduledCopyJob> Reminders = new List<ScheduledCopyJob>();
        internal CopyMode LastCopyMode = CopyMode.CopyNewer;

        /// <summary>
        /// When a path is missing, try to connect the credential registered for it.
        /// </summary>
        internal bool LookupSourceGroup = true;
        internal bool LookupTargetGroup = true;

        /// <summary>
        /// The scheduled time last started, and the last one logged as missed.
        /// </summary>
        internal DateTime StartTime = DateTime.MinValue;
        internal DateTime EndTime = DateTime.MinValue;

        /// <summary>
        /// Set while the set is edited or a run is asked for; scheduled runs then wait.
        /// </summary>
        internal BusyFlag Lock = new BusyFlag();

        /// <summary>
        /// The run asked for last; CopySessions builds the queued job from it.
        /// </summary>
        internal CopyPlan Plan = null;

        internal bool IsCancelled = false;

        private CopyItem sourceItem = null;
        private CopyItem targetItem = null;
        private bool deleted = false;

        #endregion Internal variables

        #region Internal constructor/destructor

        internal AbsoluteCopySet()
        {
        }

        /// <summary>
        /// Reads a set written by ToConfigString. The locations are found later from SourceKey and
        /// TargetKey.
        /// </summary>
        internal AbsoluteCopySet(string serialized)
        {
            this.FromConfigString(serialized);
        }

        #endregion Internal constructor/destructor

        #region Internal methods

        protected override void FromConfigString(string serialized)
        {
            base.FromConfigString(serialized);
            foreach (string field in serialized.Split(new char[] { FIELD_SEPARATOR }))
            {
                string key, value;
                if (ConfigSerializer.GetKeyValue(field, out key, out value))
                {
                    if (key == NameKey)
                        this.Name = ConfigSerializer.UnSerializeField(value);
                    else if (key == IdKey)
                        this.Id = ConfigSerializer.UnSerializeField(value);
                    else if (key == SourceItemKey)
                        this.SourceKey = ConfigSerializer.UnSerializeField(value);
                    else if (key == TargetItemKey)
                        this.TargetKey = ConfigSerializer.UnSerializeField(value);
                    else if (key == LastCopyModeKey)
                        this.LastCopyMode = ConfigSerializer.ToEnum<CopyMode>(value);
                    else if (key == ReminderKey)
                        this.Reminders.Add(new ScheduledCopyJob(ConfigSerializer.UnSerializeField(value)));
                }
            }
        }

        /// <summary>
        /// The tree's own fields first, then the set's fields; each reminder is one field.
        /// </summary>
        internal override string ToConfigString()
        {
            string result = base.ToConfigString();
            result += FIELD_SEPARATOR + ConfigSerializer.Serialize(NameKey, ConfigSerializer.SerializeField(this.Name));
            result += FIELD_SEPARATOR + ConfigSerializer.Serialize(IdKey, ConfigSerializer.SerializeField(this.Id));
            result += FIELD_SEPARATOR + ConfigSerializer.Serialize(SourceItemKey, ConfigSerializer.SerializeField(this.SourceKey));
            result += FIELD_SEPARATOR + ConfigSerializer.Serialize(TargetItemKey, ConfigSerializer.SerializeField(this.TargetKey));
            result += FIELD_SEPARATOR + ConfigSerializer.SerializeEnum(LastCopyModeKey, this.LastCopyMode);
            foreach (ScheduledCopyJob job in this.Reminders)
                result += FIELD_SEPARATOR + ConfigSerializer.Serialize(ReminderKey, ConfigSerializer.SerializeField(job.ToSettingsString()));
            return result;
        }

        /// <summary>
        /// A copy with the same locations; runs and reminders are not shared with this set.
        /// </summary>
        internal AbsoluteCopySet CreateCopy()
        {
            AbsoluteCopySet result = new AbsoluteCopySet(this.ToConfigString());
            result.SetSourceItem(this.sourceItem);
            result.SetTargetItem(this.targetItem);
            return result;
        }

        internal CopyItem GetSourceItem()
        {
            return this.sourceItem;
        }

        internal void SetSourceItem(CopyItem item)
        {
            this.sourceItem = item;
            this.SourceKey = (item != null) ? item.Key() : string.Empty;
        }

        internal CopyItem GetTargetItem()
        {
            return this.targetItem;
        }

        internal void SetTargetItem(CopyItem item)
        {
            this.targetItem = item;
            this.TargetKey = (item != null) ? item.Key() : string.Empty;
        }

        /// <summary>
        /// The location's path joined with SourcePath. While a step with its own source runs the
        /// set, that source is used instead.
        /// </summary>
        internal override string GetSourceDirectory()
        {
            CopySetLink link = this.GetRunningLink();
            if (link != null && link.HasSourceSubPath())
                return link.GetSourcePath();
            return (this.sourceItem != null) ? Path.Combine(this.sourceItem.FullPath(), this.SourcePath) : this.SourcePath;
        }

        internal override string GetTargetDirectory()
        {
            CopySetLink link = this.GetRunningLink();
            if (link != null && link.HasTargetSubPath())
                return link.GetTargetPath();
            return (this.targetItem != null) ? Path.Combine(this.targetItem.FullPath(), this.TargetPath) : this.TargetPath;
        }

        /// <summary>
        /// Only false is used: it drops the set's queued jobs while none of them runs. A running
        /// copy goes on.
        /// </summary>
        internal void StartCopy(bool start)
        {
            if (!start && this.HasJob() && !this.IsRunning())
                this.IsCancelled = true;
        }

        /// <summary>
        /// Looks again whether the source folders of the tree can be reached.
        /// </summary>
        internal void Initialize()
        {
            this.VerifySource(false);
        }

        /// <summary>
        /// Marks the set as removed from the registry and drops its queued jobs.
        /// </summary>
        internal void Detach()
        {
            this.deleted = true;
            this.StartCopy(false);
        }

        internal bool IsDeleted()
        {
            return this.deleted;
        }

        /// <summary>
        /// Clears the run requests and cancel flags of every registered set, after loading or
        /// restoring the configuration.
        /// </summary>
        internal static void ResetCopyArgs()
        {
            foreach (AbsoluteCopySet copySet in CopyScheduler.CopyRegistry.AbsoluteCopySets)
            {
                copySet.Plan = null;
                copySet.IsCancelled = false;
            }
        }

        #endregion Internal methods

        #region Private methods

        /// <summary>
        /// The step of a group whose run is going on, found by the job's LinkSubPath, which is the
        /// step's SubPath; null while the set runs for itself.
        /// </summary>
        private CopySetLink GetRunningLink()
        {
            CopyItem2 job = this.CurrentJob;
            if (job == null || job.IsQueued || !job.IsGroupRun())
                return null;
            return CopySetLink.FindBySubPath(CopyScheduler.CopyRegistry.FindLinksToCopySet(this.Id), job.LinkSubPath, this.Id);
        }

        #endregion Private methods
    }
}
