using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using App.Binding;
using Localization;
using Support;

namespace BitCopy
{
    /// <summary>
    /// One copy run of an AbsoluteCopySet: the live job while it is queued or running, and its
    /// journal record afterwards. The record is kept as one file in the set's silo folder: a line
    /// of run fields, the error count and errors, then one line per file action.
    /// </summary>
    internal class CopyItem2
    {
        #region Private consts

        private const char FIELD_SEPARATOR = '|';

        #endregion Private consts

        #region Internal variables

        internal AbsoluteCopySet Parent = null;
        internal CopySet.CopyMode Mode = CopySet.CopyMode.None;
        internal bool Predict = false;
        internal bool Verify = false;
        internal DateTime Schedule = DateTime.MinValue;
        internal CopySet ScopeCopySet = null;
        /// <summary>
        /// The SubPath of the group step the run was started through; empty for a run of the set
        /// itself.
        /// </summary>
        internal string LinkSubPath = string.Empty;

        internal bool IsQueued = true;
        internal bool IsFailed = false;
        internal bool IsHidden = false;
        internal bool IsDeleted = false;
        internal string Note = string.Empty;

        /// <summary>
        /// UTC file time of the start, as text, so that it sorts like the time.
        /// </summary>
        internal string TimeStamp = string.Empty;
        internal DateTime StartedAt = DateTime.MinValue;
        /// <summary>
        /// MinValue until the run has finished.
        /// </summary>
        internal TimeSpan Duration = TimeSpan.MinValue;
        internal string FromPath = string.Empty;
        internal string ToPath = string.Empty;

        internal ResultList Results = new ResultList();
        internal RunCounters Counters = new RunCounters();
        internal List<CopyError> Issues = new List<CopyError>();

        /// <summary>
        /// Copies to the target; CopySet keeps these in step with Results.
        /// </summary>
        internal long CopyCount = 0L;
        internal long CopySize = 0L;
        /// <summary>
        /// Copies back to the source, which only the merge mode makes.
        /// </summary>
        internal long UpdatedCount = 0L;
        internal long UpdatedSize = 0L;
        internal long DeletedCount = 0L;
        internal long DeletedSize = 0L;
        internal long TotalItems = 0L;
        internal long TotalSize = 0L;

        /// <summary>
        /// The record's file name in the silo folder, without extension, and its length.
        /// </summary>
        internal string Name = string.Empty;
        internal long Size = 0L;
        private bool saved = false;

        #endregion Internal variables

        #region Internal constructor/destructor

        private CopyItem2()
        {
        }

        /// <summary>
        /// A queued job built from the set's Plan, stamped with the time it was queued until it
        /// starts. A mode left to the links, or none, falls back to the set's own manual mode.
        /// </summary>
        internal CopyItem2(AbsoluteCopySet parent)
        {
            CopyPlan plan = parent.Plan;
            this.Parent = parent;
            this.Predict = plan.Predict;
            this.Verify = plan.Verify;
            this.Mode = plan.Mode;
            if (this.Mode == CopySet.CopyMode.None || this.Mode == CopySet.CopyMode.UseCopyLinkManualModes)
                this.Mode = parent.LastCopyMode;
            this.Schedule = plan.Timestamp;
            this.ScopeCopySet = plan.Owner;
            if (plan.Link != null)
                this.LinkSubPath = plan.Link.SubPath;
            this.TimeStamp = DateTime.Now.ToFileTimeUtc().ToString(CultureInfo.InvariantCulture);
        }

        #endregion Internal constructor/destructor

        #region Internal methods

        /// <summary>
        /// Marks the job as running from now. The stamp is passed in so that the caller can keep
        /// stamps unique.
        /// </summary>
        internal void Start(DateTime now, long stamp)
        {
            CopySet scope = this.ScopeCopySet ?? this.Parent;
            this.IsQueued = false;
            this.StartedAt = now;
            this.TimeStamp = stamp.ToString(CultureInfo.InvariantCulture);
            this.Name = this.TimeStamp;
            this.FromPath = scope.FullSourcePath;
            this.ToPath = scope.FullTargetPath;
        }

        /// <summary>
        /// A run that did not get through, or had errors, counts as failed. A run that did nothing
        /// is hidden.
        /// </summary>
        internal void Finish(bool completed)
        {
            this.Duration = DateTime.Now - this.StartedAt;
            this.IsFailed = !completed || this.Issues.Count > 0;
            this.IsHidden = !this.IsFailed && this.TotalItems == 0L;
        }

        internal bool IsGroupRun()
        {
            return !string.IsNullOrEmpty(this.LinkSubPath);
        }

        internal string GetFromToText()
        {
            return this.FromPath + StringTable.PATH_SEPARATOR() + this.ToPath;
        }

        internal void AddError(CopyError error)
        {
            lock (this.Issues)
                this.Issues.Add(error);
        }

        /// <summary>
        /// Copies one file, creating its folder. The copy keeps the source's write time, so the
        /// newer-based modes see both as equal afterwards. With Verify on, a copy whose contents
        /// differ is recorded as an error and reported as not copied.
        /// </summary>
        internal bool CopyFile(string source, string target, bool toTarget)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            File.Copy(source, target, true);
            DateTime written = File.GetLastWriteTimeUtc(source);
            if (File.GetLastWriteTimeUtc(target) != written)
                File.SetLastWriteTimeUtc(target, written);
            if (this.Verify && !HaveSameContents(source, target))
            {
                this.AddError(new CopyError(target, StringTable.MSG_FILE_ERR() + target + StringTable.MSG_FILE_FAILED(), true));
                return false;
            }
            return true;
        }

        /// <summary>
        /// In predict mode nothing is deleted, but the deletion is reported as done.
        /// </summary>
        internal bool DeleteFile(string path)
        {
            if (!this.Predict)
                File.Delete(path);
            return true;
        }

        /// <summary>
        /// A file counts as in use when it cannot be opened exclusively. A missing file is not in
        /// use.
        /// </summary>
        internal bool IsFileInUse(string path)
        {
            if (!File.Exists(path))
                return false;
            try
            {
                using (new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.None))
                {
                }
            }
            catch (IOException)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Adds a recorded action to the run's totals. Copies to the target are counted by CopySet
        /// itself through CopyCount and CopySize.
        /// </summary>
        internal void AddToTotals(ResultList results, CopyResult result)
        {
            FileCopyOperation operation = result.Operation;
            if (operation.Action == CopiedFileAction.CopyToSource)
            {
                this.UpdatedCount++;
                this.UpdatedSize += operation.Size;
            }
            else if (operation.Action == CopiedFileAction.DeleteFromTarget)
            {
                this.DeletedCount++;
                this.DeletedSize += operation.Size;
            }
            this.TotalItems = results.Count;
            this.TotalSize += operation.Size;
        }

        /// <summary>
        /// Removes the record from the silo and from its set's runs; the journal then hides it.
        /// </summary>
        internal void DeleteRecord(bool log)
        {
            File.Delete(this.GetFilePath());
            this.IsDeleted = true;
            this.Parent.RemoveRun(this);
            if (log)
                CopyScheduler.WriteLog(StringTable.RemovedLabel() + StringTable.LabelSeparator() + this.Parent.Name + StringTable.PATH_SEPARATOR() + this.Name);
        }

        internal string GetFilePath()
        {
            return Path.Combine(this.Parent.GetSiloFolder(), this.Name + CopyScheduler.SiloFileExtension);
        }

        internal bool IsSaved()
        {
            return this.saved;
        }

        /// <summary>
        /// Writes the whole record to its silo file.
        /// </summary>
        internal void Save()
        {
            List<string> lines = new List<string>();
            lines.Add(string.Join(FIELD_SEPARATOR.ToString(), new string[]
            {
                ConfigSerializer.SerializeField(this.TimeStamp),
                ConfigSerializer.SerializeField(this.LinkSubPath),
                ((int)this.Mode).ToString(CultureInfo.InvariantCulture),
                this.Predict.ToString(),
                this.Verify.ToString(),
                this.Schedule.Ticks.ToString(CultureInfo.InvariantCulture),
                this.StartedAt.Ticks.ToString(CultureInfo.InvariantCulture),
                this.Duration.Ticks.ToString(CultureInfo.InvariantCulture),
                this.IsFailed.ToString(),
                this.IsHidden.ToString(),
                this.CopyCount.ToString(CultureInfo.InvariantCulture),
                this.CopySize.ToString(CultureInfo.InvariantCulture),
                this.UpdatedCount.ToString(CultureInfo.InvariantCulture),
                this.UpdatedSize.ToString(CultureInfo.InvariantCulture),
                this.DeletedCount.ToString(CultureInfo.InvariantCulture),
                this.DeletedSize.ToString(CultureInfo.InvariantCulture),
                this.TotalItems.ToString(CultureInfo.InvariantCulture),
                this.TotalSize.ToString(CultureInfo.InvariantCulture),
                this.Counters.ScannedFiles.ToString(CultureInfo.InvariantCulture),
                this.Counters.ForwardCopies.ToString(CultureInfo.InvariantCulture),
                this.Counters.BackwardCopies.ToString(CultureInfo.InvariantCulture),
                this.Counters.Deletions.ToString(CultureInfo.InvariantCulture),
                ConfigSerializer.SerializeField(this.FromPath),
                ConfigSerializer.SerializeField(this.ToPath),
                ConfigSerializer.SerializeField(this.Note)
            }));
            lock (this.Issues)
            {
                lines.Add(this.Issues.Count.ToString(CultureInfo.InvariantCulture));
                foreach (CopyError error in this.Issues)
                    lines.Add(string.Join(FIELD_SEPARATOR.ToString(), new string[]
                    {
                        ConfigSerializer.SerializeField(error.Path),
                        ConfigSerializer.SerializeField(error.Message),
                        error.IsFile.ToString(),
                        ConfigSerializer.SerializeField(error.Timestamp)
                    }));
            }
            foreach (CopyResult result in this.Results)
            {
                FileCopyOperation operation = result.Operation;
                lines.Add(string.Join(FIELD_SEPARATOR.ToString(), new string[]
                {
                    ((int)operation.Action).ToString(CultureInfo.InvariantCulture),
                    operation.Size.ToString(CultureInfo.InvariantCulture),
                    operation.LastModified.Ticks.ToString(CultureInfo.InvariantCulture),
                    ConfigSerializer.SerializeField(operation.Name),
                    ConfigSerializer.SerializeField(operation.SourceDirectory),
                    ConfigSerializer.SerializeField(operation.TargetDirectory)
                }));
            }
            string path = this.GetFilePath();
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllLines(path, lines);
            this.Size = new FileInfo(path).Length;
            this.saved = true;
        }

        /// <summary>
        /// Reads a record back from its silo file. The file actions are read only when asked for,
        /// since the journal shows just the totals and errors.
        /// </summary>
        internal static CopyItem2 Read(AbsoluteCopySet parent, string path, bool withResults)
        {
            string[] lines = File.ReadAllLines(path);
            string[] fields = lines[0].Split(FIELD_SEPARATOR);
            CopyItem2 result = new CopyItem2();
            result.Parent = parent;
            result.IsQueued = false;
            result.TimeStamp = ConfigSerializer.UnSerializeField(fields[0]);
            result.LinkSubPath = ConfigSerializer.UnSerializeField(fields[1]);
            result.Mode = (CopySet.CopyMode)int.Parse(fields[2], CultureInfo.InvariantCulture);
            result.Predict = bool.Parse(fields[3]);
            result.Verify = bool.Parse(fields[4]);
            result.Schedule = new DateTime(long.Parse(fields[5], CultureInfo.InvariantCulture));
            result.StartedAt = new DateTime(long.Parse(fields[6], CultureInfo.InvariantCulture));
            result.Duration = new TimeSpan(long.Parse(fields[7], CultureInfo.InvariantCulture));
            result.IsFailed = bool.Parse(fields[8]);
            result.IsHidden = bool.Parse(fields[9]);
            result.CopyCount = long.Parse(fields[10], CultureInfo.InvariantCulture);
            result.CopySize = long.Parse(fields[11], CultureInfo.InvariantCulture);
            result.UpdatedCount = long.Parse(fields[12], CultureInfo.InvariantCulture);
            result.UpdatedSize = long.Parse(fields[13], CultureInfo.InvariantCulture);
            result.DeletedCount = long.Parse(fields[14], CultureInfo.InvariantCulture);
            result.DeletedSize = long.Parse(fields[15], CultureInfo.InvariantCulture);
            result.TotalItems = long.Parse(fields[16], CultureInfo.InvariantCulture);
            result.TotalSize = long.Parse(fields[17], CultureInfo.InvariantCulture);
            result.Counters.ScannedFiles = long.Parse(fields[18], CultureInfo.InvariantCulture);
            result.Counters.ForwardCopies = long.Parse(fields[19], CultureInfo.InvariantCulture);
            result.Counters.BackwardCopies = long.Parse(fields[20], CultureInfo.InvariantCulture);
            result.Counters.Deletions = long.Parse(fields[21], CultureInfo.InvariantCulture);
            result.FromPath = ConfigSerializer.UnSerializeField(fields[22]);
            result.ToPath = ConfigSerializer.UnSerializeField(fields[23]);
            result.Note = ConfigSerializer.UnSerializeField(fields[24]);
            int errorCount = int.Parse(lines[1], CultureInfo.InvariantCulture);
            for (int i = 2; i < 2 + errorCount; i++)
            {
                string[] parts = lines[i].Split(FIELD_SEPARATOR);
                CopyError error = new CopyError(ConfigSerializer.UnSerializeField(parts[0]), ConfigSerializer.UnSerializeField(parts[1]), bool.Parse(parts[2]));
                error.Timestamp = ConfigSerializer.UnSerializeField(parts[3]);
                result.Issues.Add(error);
            }
            if (withResults)
            {
                foreach (string line in lines.Skip(2 + errorCount))
                {
                    string[] parts = line.Split(FIELD_SEPARATOR);
                    result.Results.Add(new FileCopyOperation
                    {
                        Job = result,
                        Action = (CopiedFileAction)int.Parse(parts[0], CultureInfo.InvariantCulture),
                        Size = long.Parse(parts[1], CultureInfo.InvariantCulture),
                        LastModified = new DateTime(long.Parse(parts[2], CultureInfo.InvariantCulture)),
                        Name = ConfigSerializer.UnSerializeField(parts[3]),
                        SourceDirectory = ConfigSerializer.UnSerializeField(parts[4]),
                        TargetDirectory = ConfigSerializer.UnSerializeField(parts[5])
                    });
                }
            }
            result.Name = Path.GetFileNameWithoutExtension(path);
            result.Size = new FileInfo(path).Length;
            result.saved = true;
            return result;
        }

        #endregion Internal methods

        #region Private methods

        private static bool HaveSameContents(string path1, string path2)
        {
            using (FileStream stream1 = File.OpenRead(path1))
            using (FileStream stream2 = File.OpenRead(path2))
            {
                if (stream1.Length != stream2.Length)
                    return false;
                byte[] buffer1 = new byte[65536];
                byte[] buffer2 = new byte[65536];
                int read1;
                while ((read1 = stream1.Read(buffer1, 0, buffer1.Length)) > 0)
                {
                    int read2 = 0;
                    while (read2 < read1)
                    {
                        int n = stream2.Read(buffer2, read2, read1 - read2);
                        if (n == 0)
                            return false;
                        read2 += n;
                    }
                    for (int i = 0; i < read1; i++)
                    {
                        if (buffer1[i] != buffer2[i])
                            return false;
                    }
                }
            }
            return true;
        }

        #endregion Private methods

        #region Nested types

        /// <summary>
        /// Running counts of the walk.
        /// </summary>
        internal class RunCounters
        {
            internal long ScannedFiles = 0L;
            internal long ForwardCopies = 0L;
            internal long BackwardCopies = 0L;
            internal long Deletions = 0L;
        }

        /// <summary>
        /// The file actions of a run in order, with a lookup so that a file reached twice through
        /// overlapping rules is recognised. Paths are compared without regard to case.
        /// </summary>
        internal class ResultList : List<CopyResult>
        {
            private readonly HashSet<string> keys = new HashSet<string>();
            private int copyToTargetCount = 0;
            private long copyToTargetSize = 0L;

            internal bool Contains(string source, string target, CopiedFileAction action)
            {
                return this.keys.Contains(MakeKey(action, source, target));
            }

            internal CopyResult Add(FileCopyOperation operation)
            {
                string source = Path.Combine(operation.SourceDirectory, operation.Name);
                string target = Path.Combine(operation.TargetDirectory, operation.Name);
                if (operation.Action == CopiedFileAction.CopyToSource)
                    this.keys.Add(MakeKey(operation.Action, target, source));
                else
                    this.keys.Add(MakeKey(operation.Action, source, target));
                if (operation.Action == CopiedFileAction.CopyToTarget)
                {
                    this.copyToTargetCount++;
                    this.copyToTargetSize += operation.Size;
                }
                CopyResult result = new CopyResult(operation);
                base.Add(result);
                return result;
            }

            internal int NumCopyToTarget()
            {
                return this.copyToTargetCount;
            }

            internal long SizeCopyToTarget()
            {
                return this.copyToTargetSize;
            }

            private static string MakeKey(CopiedFileAction action, string source, string target)
            {
                return ((int)action).ToString(CultureInfo.InvariantCulture) + FIELD_SEPARATOR + source.ToLowerInvariant() + FIELD_SEPARATOR + target.ToLowerInvariant();
            }
        }

        #endregion Nested types
    }
}
