/*
 * Holds a copy group and round-trips it through one config line of key=value fields joined by '|',
 * with each reminder and each step stored as a repeated field of its own. Reading a line rebuilds
 * the steps in saved order and points each one back at this group. Starting a copy walks the steps
 * in order; each step plans a run on its set, and the group collects the sets to queue. The other
 * two operations pass a start flag or a source check on to each step.
 */
using System;
using System.Collections.Generic;
using App.Binding;
using BitCopy;
using CopyMode = BitCopy.CopySet.CopyMode;

namespace Support
{
    /// <summary>
    /// A named sequence of steps, each running one absolute copy set, with reminders of its own.
    /// </summary>
    internal class CopyGroup
    {
        #region Private consts

        /// <summary>
        /// Nested reminder and step lines are wrapped with SerializeField on write and unwrapped
        /// with UnSerializeField on read.
        /// </summary>
        private const char FIELD_SEPARATOR = '|';
        private const string NameKey = "name";
        private const string IdKey = "id";
        private const string EnabledKey = "enabled";
        private const string ExpandedKey = "expanded";
        private const string LastCopyModeKey = "lastCopyMode";
        private const string ReminderKey = "reminder";
        private const string LinkKey = "link";

        #endregion Private consts

        #region Internal variables

        internal string Name = string.Empty;
        /// <summary>
        /// A group read from a line also gets a fresh id here; an id field in the line overwrites
        /// it, and a line without one keeps the new id.
        /// </summary>
        internal string Id = CopyScheduler.CreateUniqueId();
        internal bool Enabled = true;
        internal bool Expanded = true;
        internal List<CopySetLink> Links = new List<CopySetLink>();
        internal List<ScheduledCopyJob> Reminders = new List<ScheduledCopyJob>();
        /// <summary>
        /// This mode makes each step use its own LastCopyMode when the group is started.
        /// </summary>
        internal CopyMode LastCopyMode = CopyMode.UseCopyLinkManualModes;

        /// <summary>
        /// The scheduled time last started, and the last one logged as missed.
        /// </summary>
        internal DateTime StartTime = DateTime.MinValue;
        internal DateTime EndTime = DateTime.MinValue;

        #endregion Internal variables

        #region Internal constructor/destructor

        internal CopyGroup()
        {
        }

        /// <summary>
        /// Reads a group written by Serialize, its steps in order.
        /// </summary>
        internal CopyGroup(string serialized)
        {
            // Fields are read in order, so steps come back in the order Serialize wrote them.
            // Unknown keys and fields that GetKeyValue cannot split are skipped, but a malformed
            // bool value makes bool.Parse throw.
            foreach (string field in serialized.Split(new char[] { FIELD_SEPARATOR }))
            {
                string key, value;
                if (ConfigSerializer.GetKeyValue(field, out key, out value))
                {
                    if (key == NameKey)
                        this.Name = ConfigSerializer.UnSerializeField(value);
                    else if (key == IdKey)
                        this.Id = ConfigSerializer.UnSerializeField(value);
                    else if (key == EnabledKey)
                        this.Enabled = bool.Parse(value);
                    else if (key == ExpandedKey)
                        this.Expanded = bool.Parse(value);
                    else if (key == LastCopyModeKey)
                        this.LastCopyMode = ConfigSerializer.ToEnum<CopyMode>(value);
                    else if (key == ReminderKey)
                        this.Reminders.Add(new ScheduledCopyJob(ConfigSerializer.UnSerializeField(value)));
                    else if (key == LinkKey)
                    {
                        CopySetLink link = new CopySetLink(ConfigSerializer.UnSerializeField(value));
                        // DisplayName and LinkCount read the group through this back-reference;
                        // the step's set is still unbound at this point.
                        link.Group = this;
                        this.Links.Add(link);
                    }
                }
            }
        }

        #endregion Internal constructor/destructor

        #region Internal methods

        internal string Serialize()
        {
            string result = ConfigSerializer.Serialize(NameKey, ConfigSerializer.SerializeField(this.Name));
            result += FIELD_SEPARATOR + ConfigSerializer.Serialize(IdKey, ConfigSerializer.SerializeField(this.Id));
            result += FIELD_SEPARATOR + ConfigSerializer.Serialize(EnabledKey, this.Enabled);
            result += FIELD_SEPARATOR + ConfigSerializer.Serialize(ExpandedKey, this.Expanded);
            result += FIELD_SEPARATOR + ConfigSerializer.SerializeEnum(LastCopyModeKey, this.LastCopyMode);
            // Reminders come first, then steps, one field each, so a group with two steps ends
            // with two link fields.
            foreach (ScheduledCopyJob job in this.Reminders)
                result += FIELD_SEPARATOR + ConfigSerializer.Serialize(ReminderKey, ConfigSerializer.SerializeField(job.ToSettingsString()));
            foreach (CopySetLink link in this.Links)
                result += FIELD_SEPARATOR + ConfigSerializer.Serialize(LinkKey, ConfigSerializer.SerializeField(link.Serialize()));
            return result;
        }

        /// <summary>
        /// Plans a run for every step, in order, and returns the sets to queue. A set that two steps
        /// run is planned for the first of them only.
        /// </summary>
        internal IEnumerable<AbsoluteCopySet> StartCopy(bool predict, bool verify, CopyMode mode, DateTime when)
        {
            List<AbsoluteCopySet> result = new List<AbsoluteCopySet>();
            foreach (CopySetLink link in this.Links)
            {
                // Each step's StartCopy stores its plan on the set, so without this check a later
                // step for the same set would overwrite the earlier step's plan. Example: steps
                // for sets A, B, A plan A and then B, and the third step adds nothing. A step
                // whose set is unbound passes this test, but its StartCopy returns nothing.
                if (!result.Contains(link.CopySet))
                    result.AddRange(link.StartCopy(predict, verify, mode, when));
            }
            return result;
        }

        /// <summary>
        /// Passed on to the set of every step.
        /// </summary>
        internal void StartCopy(bool start)
        {
            foreach (CopySetLink link in this.Links)
            {
                // Steps whose set is not bound yet are skipped.
                if (link.CopySet != null)
                    link.CopySet.StartCopy(start);
            }
        }

        internal void VerifySources(bool lookupGroup)
        {
            // Each step stores in its own ready flag whether its source can be reached.
            foreach (CopySetLink link in this.Links)
                link.VerifySources(lookupGroup);
        }

        #endregion Internal methods
    }
}
