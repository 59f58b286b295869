using System;
using System.Collections.Generic;
using System.IO;
using App.Binding;
using BitCopy;
using Localization;
using CopyMode = BitCopy.CopySet.CopyMode;

namespace Support
{
    /// <summary>
    /// One step of a copy group: runs an absolute copy set, found by its id, with its own reminders
    /// and manual copy mode. A step can give its own source or target location and folder in place
    /// of the set's. SubPath tells the steps of one set apart and keys their runs in its journal.
    /// </summary>
    internal class CopySetLink
    {
        #region Private consts

        private const char FIELD_SEPARATOR = '|';
        private const string IdKey = "id";
        private const string CopySetIdKey = "copySet";
        private const string SubPathKey = "subPath";
        private const string EnabledKey = "enabled";
        private const string LastCopyModeKey = "lastCopyMode";
        private const string SourceItemKey = "sourceItem";
        private const string TargetItemKey = "targetItem";
        private const string SourcePathKey = "sourcePath";
        private const string TargetPathKey = "targetPath";
        private const string StatisticsKey = "copyStats";
        private const string ReminderKey = "reminder";

        #endregion Private consts

        #region Internal variables

        internal string Id = CopyScheduler.CreateUniqueId();
        internal CopyGroup Group = null;
        internal string CopySetId = string.Empty;

        /// <summary>
        /// The set CopySetId names, once the registry has found it.
        /// </summary>
        internal AbsoluteCopySet CopySet = null;

        internal string SubPath = string.Empty;
        internal bool Enabled = true;
        internal List<ScheduledCopyJob> Reminders = new List<ScheduledCopyJob>();
        internal CopyMode LastCopyMode = CopyMode.CopyNewer;
        internal DateTime StartTime = DateTime.MinValue;
        internal DateTime EndTime = DateTime.MinValue;
        internal CopyStatistics Statistics = new CopyStatistics();

        /// <summary>
        /// The Key() of the step's own locations, and its folders relative to them.
        /// </summary>
        internal string SourceKey = string.Empty;
        internal string TargetKey = string.Empty;
        internal string SourcePath = string.Empty;
        internal string TargetPath = string.Empty;

        private CopyItem sourceItem = null;
        private CopyItem targetItem = null;
        private bool isReady = false;

        #endregion Internal variables

        #region Internal constructor/destructor

        /// <summary>
        /// A new step for the set, with a SubPath no other step of that set uses.
        /// </summary>
        internal CopySetLink(AbsoluteCopySet copySet)
        {
            this.CopySet = copySet;
            this.CopySetId = copySet.Id;
            this.SubPath = UniqueSubPath(new List<CopySetLink>(), copySet.Id);
        }

        /// <summary>
        /// Reads a step written by Serialize. Group, set and locations are set later.
        /// </summary>
        internal CopySetLink(string serialized)
        {
            foreach (string field in serialized.Split(new char[] { FIELD_SEPARATOR }))
            {
                string key, value;
                if (ConfigSerializer.GetKeyValue(field, out key, out value))
                {
                    if (key == IdKey)
                        this.Id = ConfigSerializer.UnSerializeField(value);
                    else if (key == CopySetIdKey)
                        this.CopySetId = ConfigSerializer.UnSerializeField(value);
                    else if (key == SubPathKey)
                        this.SubPath = ConfigSerializer.UnSerializeField(value);
                    else if (key == EnabledKey)
                        this.Enabled = bool.Parse(value);
                    else if (key == LastCopyModeKey)
                        this.LastCopyMode = ConfigSerializer.ToEnum<CopyMode>(value);
                    else if (key == SourceItemKey)
                        this.SourceKey = ConfigSerializer.UnSerializeField(value);
                    else if (key == TargetItemKey)
                        this.TargetKey = ConfigSerializer.UnSerializeField(value);
                    else if (key == SourcePathKey)
                        this.SourcePath = ConfigSerializer.UnSerializeField(value);
                    else if (key == TargetPathKey)
                        this.TargetPath = ConfigSerializer.UnSerializeField(value);
                    else if (key == StatisticsKey)
                        this.Statistics = new CopyStatistics(ConfigSerializer.UnSerializeField(value));
                    else if (key == ReminderKey)
                        this.Reminders.Add(new ScheduledCopyJob(ConfigSerializer.UnSerializeField(value)));
                }
            }
        }

        #endregion Internal constructor/destructor

        #region Internal methods

        internal string Serialize()
        {
            string result = ConfigSerializer.Serialize(IdKey, ConfigSerializer.SerializeField(this.Id));
            result += FIELD_SEPARATOR + ConfigSerializer.Serialize(CopySetIdKey, ConfigSerializer.SerializeField(this.CopySetId));
            result += FIELD_SEPARATOR + ConfigSerializer.Serialize(SubPathKey, ConfigSerializer.SerializeField(this.SubPath));
            result += FIELD_SEPARATOR + ConfigSerializer.Serialize(EnabledKey, this.Enabled);
            result += FIELD_SEPARATOR + ConfigSerializer.SerializeEnum(LastCopyModeKey, this.LastCopyMode);
            result += FIELD_SEPARATOR + ConfigSerializer.Serialize(SourceItemKey, ConfigSerializer.SerializeField(this.SourceKey));
            result += FIELD_SEPARATOR + ConfigSerializer.Serialize(TargetItemKey, ConfigSerializer.SerializeField(this.TargetKey));
            result += FIELD_SEPARATOR + ConfigSerializer.Serialize(SourcePathKey, ConfigSerializer.SerializeField(this.SourcePath));
            result += FIELD_SEPARATOR + ConfigSerializer.Serialize(TargetPathKey, ConfigSerializer.SerializeField(this.TargetPath));
            result += FIELD_SEPARATOR + ConfigSerializer.Serialize(StatisticsKey, ConfigSerializer.SerializeField(this.Statistics.ToConfigString()));
            foreach (ScheduledCopyJob job in this.Reminders)
                result += FIELD_SEPARATOR + ConfigSerializer.Serialize(ReminderKey, ConfigSerializer.SerializeField(job.ToSettingsString()));
            return result;
        }

        /// <summary>
        /// A copy for editing, with the same id, group and run times. The registry binds its set
        /// and locations again from the keys.
        /// </summary>
        internal CopySetLink Clone()
        {
            CopySetLink result = new CopySetLink(this.Serialize());
            result.Group = this.Group;
            result.StartTime = this.StartTime;
            result.EndTime = this.EndTime;
            return result;
        }

        /// <summary>
        /// Lets go of the group and the set when the step is removed from its group.
        /// </summary>
        internal void Detach()
        {
            this.Group = null;
            this.CopySet = null;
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
        /// True when the step gives its own source in place of the set's.
        /// </summary>
        internal bool HasSourceSubPath()
        {
            return this.sourceItem != null || !TextHelper.IsNullOrEmpty(this.SourcePath);
        }

        internal bool HasTargetSubPath()
        {
            return this.targetItem != null || !TextHelper.IsNullOrEmpty(this.TargetPath);
        }

        /// <summary>
        /// The folder the step copies from: its own source when it has one, else the set's.
        /// </summary>
        internal string GetSourcePath()
        {
            if (this.HasSourceSubPath())
                return (this.sourceItem != null) ? Path.Combine(this.sourceItem.FullPath(), this.SourcePath) : this.SourcePath;
            return this.CopySet.GetSourceDirectory();
        }

        internal string GetTargetPath()
        {
            if (this.HasTargetSubPath())
                return (this.targetItem != null) ? Path.Combine(this.targetItem.FullPath(), this.TargetPath) : this.TargetPath;
            return this.CopySet.GetTargetDirectory();
        }

        internal string GetSourceRoot()
        {
            return this.HasSourceSubPath() ? this.GetSourcePath() : this.CopySet.GetSourceRoot();
        }

        internal string GetTargetRoot()
        {
            return this.HasTargetSubPath() ? this.GetTargetPath() : this.CopySet.GetTargetRoot();
        }

        /// <summary>
        /// The group's name and the set's name, as a path; a link whose set is not bound yet (an
        /// import re-points it by id) shows the set's id.
        /// </summary>
        internal string DisplayName()
        {
            return this.Group.Name + StringTable.PATH_SEPARATOR() + (this.CopySet != null ? this.CopySet.Name : this.CopySetId);
        }

        /// <summary>
        /// How many steps of the group run the same set.
        /// </summary>
        internal int LinkCount
        {
            get
            {
                return this.Group.Links.FindAll(link => link.CopySetId == this.CopySetId).Count;
            }
        }

        internal bool IsReady()
        {
            return this.isReady;
        }

        internal void VerifySources(bool lookupGroup)
        {
            if (this.HasSourceSubPath())
                this.isReady = Utilities.IsPathAvailable(this.GetSourcePath(), -1);
            else
                this.isReady = this.CopySet.VerifySource(lookupGroup);
        }

        /// <summary>
        /// Plans a run of the set for this step and returns the set, or nothing when the step is
        /// disabled or the set is unknown, queued or running. The plan names the step, so the run
        /// is kept under its SubPath and uses its own source and target. A group's mode of "each
        /// step's manual mode" becomes the step's LastCopyMode.
        /// </summary>
        internal IEnumerable<AbsoluteCopySet> StartCopy(bool predict, bool verify, CopyMode mode, DateTime when)
        {
            List<AbsoluteCopySet> result = new List<AbsoluteCopySet>();
            if (this.Enabled && this.CopySet != null && !this.CopySet.HasJob())
            {
                if (mode == CopyMode.UseCopyLinkManualModes)
                    mode = this.LastCopyMode;
                this.CopySet.Plan = new CopyPlan(predict, verify, mode, when) { Link = this };
                result.Add(this.CopySet);
            }
            return result;
        }

        /// <summary>
        /// The step in the list with this SubPath for this set, or null.
        /// </summary>
        internal static CopySetLink FindBySubPath(List<CopySetLink> links, string subPath, string copySetId)
        {
            return links.Find(link => link.SubPath == subPath && link.CopySetId == copySetId);
        }

        /// <summary>
        /// The lowest number, as text, that no step of the set uses as SubPath, neither in the list
        /// nor in the registry's groups.
        /// </summary>
        internal static string UniqueSubPath(List<CopySetLink> links, string copySetId)
        {
            List<CopySetLink> registered = CopyScheduler.CopyRegistry.FindLinksToCopySet(copySetId);
            int number = 1;
            while (FindBySubPath(links, number.ToString(), copySetId) != null || FindBySubPath(registered, number.ToString(), copySetId) != null)
                number++;
            return number.ToString();
        }

        #endregion Internal methods
    }
}
