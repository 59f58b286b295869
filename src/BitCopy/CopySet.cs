/*
 * Models a tree of copy links in which each node holds its own source and target directory,
 * combined with its ancestors' to form full paths, plus a file filter, a rule for combining that
 * filter with the parent's, enabled and expanded flags, and its own statistics. A node and its
 * children persist as one '|'-separated key/value string, with each child's string nested in a
 * single field. Full paths are built by walking Parent links upward, so a blank directory at any
 * level usually empties the path. Copy checks that a node can run, scans its full source
 * directory, and also scans the target back to the source in merge mode. During the scan it
 * recurses into subdirectories and child links, and decides for each file, by filter and copy
 * mode, whether to copy it; sync mode then deletes destination entries that have no origin
 * counterpart. The running job is stored on the root and reached through Job, so every node of a
 * tree shares it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Globalization;
using Localization;
using Support;
using App.Binding;

namespace BitCopy
{
    /// <summary>
    /// Root casts the topmost node to AbsoluteCopySet, so every member that goes through Root needs
    /// the top of the tree to be of that type; otherwise Root is null and those members throw
    /// NullReferenceException.
    /// </summary>
    public abstract class CopySet
    {
        #region Public enums

        public enum DirectoryType
        {
            None = 0,
            Source,
            Target,
        };

        /// <summary>
        /// Strategy read from the job in ProcessFile and ProcessDirectory. CopyMissing skips any
        /// file that already exists at the destination. CopyNewer, SyncTargetWithSource and
        /// MergeSourceAndTarget skip it unless the origin is strictly newer. CopyAll never compares
        /// times. SyncTargetWithSource also deletes orphans, and MergeSourceAndTarget adds a pass
        /// from target back to source. None is -1, so the value 0 is CopyNewer.
        /// </summary>
        public enum CopyMode
        {
            None = -1,
            CopyNewer,
            CopyAll,
            CopyMissing,
            SyncTargetWithSource,
            MergeSourceAndTarget,
            UseCopyLinkManualModes,
        };

        /// <summary>
        /// CopyStatistics still accepts this under its overwrite-mode key and turns it into a
        /// CopyMode; ToConfigString never writes it.
        /// </summary>
        public enum OverwriteMode
        {
            Never,
            Always,
            WithNewer,
        };

        #endregion Public enums

        /// <summary>
        /// How a node's filter combines with its parent's in ShouldCopy and MatchesFilter.
        /// ReplaceParent uses only this node's filter, UseParent only the parent's, AndParent
        /// requires both and OrParent either. At the root, which has no parent, the node's own
        /// filter applies whatever the value. None matches no branch, so below the root it rejects
        /// everything.
        /// </summary>
        public enum FileFilterUsage
        {
            None = 0,
            ReplaceParent,
            UseParent,
            AndParent,
            OrParent,
        };

        #region Private consts

        /// <summary>
        /// The child link strings embedded in this string are separate fields, so each one goes
        /// through SerializeField on write and UnSerializeField on read.
        /// </summary>
        private const char FIELD_SEPARATOR = '|';
        private const string XML_COPYSET_ENABLED = "enabled";
        private const string XML_COPYSET_EXPANDED = "expanded";
        private const string XML_COPYSET_SOURCEDIRECTORY = "sourceDirectory";
        private const string XML_COPYSET_TARGETDIRECTORY = "targetDirectory";
        private const string XML_COPYSET_INSUBDIRECTORIES = "includeSubdirectories";
        private const string XML_COPYSET_FILEFILTERUSAGE = "fileFilterUsage";
        private const string XML_COPYSET_FILEFILTER = "fileFilter";
        private const string XML_COPYSET_COPYSTATS = "copyStats";
        private const string XML_COPYSET_CHILD = "childCopySet";

        #endregion Private consts

        #region Private variables

        /// <summary>
        /// Null only on the root; every upward walk (paths, Depth, Root, enabled checks) ends at
        /// the first null.
        /// </summary>
        internal CopySet Parent = null;
        /// <summary>
        /// Copy skips a disabled node's whole subtree, while CountEnabled still counts any enabled
        /// descendants.
        /// </summary>
        internal bool Enabled = true;
        internal bool Expanded = true;
        /// <summary>
        /// The raw directory for this level. Path builders combine it after the parent's path, and
        /// because Path.Combine returns a rooted second argument unchanged, an absolute value here
        /// discards the ancestors' part.
        /// </summary>
        internal string SourcePath = string.Empty;
        internal string TargetPath = string.Empty;
        /// <summary>
        /// Controls recursion into origin subdirectories and also whether DeleteOrphans removes
        /// orphan destination directories.
        /// </summary>
        internal bool IncludeSubdirectories = true;
        /// <summary>
        /// FromConfigString and AddChild(true) set each child's Parent to this node before adding
        /// it.
        /// </summary>
        internal List<RelativeCopySet> Children = new List<RelativeCopySet>();
        internal FileFilter Filter = new FileFilter();
        internal FileFilterUsage FilterUsage = FileFilterUsage.ReplaceParent;
        /// <summary>
        /// Written only through IsReady by VerifySource.
        /// </summary>
        private bool m_isReady = false;
        /// <summary>
        /// Counters for this node alone; the summing properties further down add up the whole
        /// subtree.
        /// </summary>
        internal CopyStatistics Statistics = new CopyStatistics();

        #endregion Private variables

        #region Internal constructor/destructor

        internal CopySet()
        {
        }

        #endregion Internal constructor/destructor

        #region Private methods

        /// <summary>
        /// Each field that GetKeyValue splits is matched against the StringTable key names and
        /// overwrites the matching member; unknown keys and unsplittable fields are skipped. Child
        /// fields are appended to Children without clearing it first, so parsing into a node that
        /// already has children adds to them. bool.Parse throws on anything other than true or
        /// false in any letter case, leaving the fields already read applied.
        /// </summary>
        protected virtual void FromConfigString(string serialized)
        {
            foreach (string field in serialized.Split(new char[] { FIELD_SEPARATOR }))
            {
                string key, value;
                if (ConfigSerializer.GetKeyValue(field, out key, out value))
                {
                    if (key == StringTable.COPYLINK_ENABLED())
                        this.Enabled = bool.Parse(value);
                    else if (key == StringTable.COPYLINK_EXPANDED())
                        this.Expanded = bool.Parse(value);
                    else if (key == StringTable.COPYLINK_SOURCE_DIRECTORY())
                        this.SourcePath = ConfigSerializer.UnSerializeField(value);
                    else if (key == StringTable.COPYLINK_TARGET_DIRECTORY())
                        this.TargetPath = ConfigSerializer.UnSerializeField(value);
                    else if (key == StringTable.COPYLINK_INCLUDESUBDIRS())
                        this.IncludeSubdirectories = bool.Parse(value);
                    else if (key == StringTable.COPYLINK_FILEFILTERUSAGE())
                        this.FilterUsage = ConfigSerializer.ToEnum<FileFilterUsage>(value);
                    else if (key == StringTable.COPYLINK_PATTERN())
                        this.Filter = new FileFilter(value);
                    else if (key == StringTable.COPYLINK_COPYSTATS())
                        this.Statistics = new CopyStatistics(value);
                    else if (key == StringTable.COPYLINK_CHILDREN())
                    {
                        // Parent is assigned only after the child has been built from its
                        // unwrapped string, so the child's constructor runs without a parent.
                        RelativeCopySet result = new RelativeCopySet(ConfigSerializer.UnSerializeField(value));
                        result.Parent = this;
                        this.Children.Add(result);
                    }
                }
                // Else fail silently. No way to recover from this easily.
            }
        }

        /// <summary>
        /// Writes eight fields in a fixed order, with the filter and statistics each embedded as
        /// their own config string. It then adds one field per child, recursing through each
        /// child's ToConfigString. For example, a node with two children yields ten '|'-joined
        /// fields.
        /// </summary>
        internal virtual string ToConfigString()
        {
            string result = string.Empty;
            result += ConfigSerializer.Serialize(StringTable.COPYLINK_ENABLED(), this.Enabled);
            result += FIELD_SEPARATOR;
            result += ConfigSerializer.Serialize(StringTable.COPYLINK_EXPANDED(), this.Expanded);
            result += FIELD_SEPARATOR;
            result += ConfigSerializer.Serialize(StringTable.COPYLINK_SOURCE_DIRECTORY(), ConfigSerializer.SerializeField(this.SourcePath));
            result += FIELD_SEPARATOR;
            result += ConfigSerializer.Serialize(StringTable.COPYLINK_TARGET_DIRECTORY(), ConfigSerializer.SerializeField(this.TargetPath));
            result += FIELD_SEPARATOR;
            result += ConfigSerializer.Serialize(StringTable.COPYLINK_INCLUDESUBDIRS(), this.IncludeSubdirectories);
            result += FIELD_SEPARATOR;
            result += ConfigSerializer.SerializeEnum(StringTable.COPYLINK_FILEFILTERUSAGE(), this.FilterUsage);
            result += FIELD_SEPARATOR;
            result += ConfigSerializer.Serialize(StringTable.COPYLINK_PATTERN(), this.Filter.ToConfigString());
            result += FIELD_SEPARATOR;
            result += ConfigSerializer.Serialize(StringTable.COPYLINK_COPYSTATS(), this.Statistics.ToConfigString());
            foreach (RelativeCopySet relativeCopySet in this.Children)
            {
                result += FIELD_SEPARATOR;
                result += ConfigSerializer.Serialize(StringTable.COPYLINK_CHILDREN(), ConfigSerializer.SerializeField(relativeCopySet.ToConfigString()));
            }
            return result;
        }

        /// <summary>
        /// The walk stops at the first disabled node, so the result is true only when it ran past
        /// the root, meaning this node and every ancestor are enabled.
        /// </summary>
        internal bool IsEnabledUpward
        {
            get
            {
                CopySet lcs = this;
                while (lcs != null && lcs.Enabled)
                    lcs = lcs.Parent;
                return (lcs == null);
            }
        }

        /// <summary>
        /// Sets the flag on this node and every ancestor up to the root, so enabling a deep node
        /// makes IsEnabledUpward true for it; children are left unchanged.
        /// </summary>
        internal void SetEnabledChain(bool enable = true)
        {
            for (CopySet lcs = this; lcs != null; lcs = lcs.Parent)
                lcs.Enabled = enable;
        }

        /// <summary>
        /// Includes this node itself: returns true when set is this node or any ancestor. A null
        /// set walks past the root and yields false.
        /// </summary>
        internal bool HasAncestor(CopySet set)
        {
            CopySet lcs = this;
            while (lcs != null && lcs != set)
                lcs = lcs.Parent;
            return (lcs != null);
        }

        /// <summary>
        /// The self flag controls only whether this node changes; every descendant is always set.
        /// </summary>
        internal void SetEnabledRecursive(bool enable, bool self)
        {
            if (self)
            {
                this.Enabled = enable;
            }
            foreach (RelativeCopySet lcs in this.Children)
                lcs.SetEnabledRecursive(enable, true);
        }

        /// <summary>
        /// Counts enabled nodes in the subtree without regard to disabled ancestors, so it can
        /// exceed the number of nodes Copy would actually run.
        /// </summary>
        internal int CountEnabled
        {
            get
            {
                int result = this.Enabled ? 1 : 0;
                foreach (CopySet lcs in this.Children)
                    result += lcs.CountEnabled;
                return result;
            }
        }

        /// <summary>
        /// Counts this node plus all descendants, whether or not they are enabled.
        /// </summary>
        internal int CountNodes
        {
            get
            {
                int result = 1;
                foreach (CopySet lcs in this.Children)
                    result += lcs.CountNodes;
                return result;
            }
        }

        /// <summary>
        /// FullSourcePath, CanCopy and DisplayPath read through this override point;
        /// SourceDirectoryPath reads the SourcePath field directly instead.
        /// </summary>
        internal virtual string GetSourceDirectory()
        {
            return this.SourcePath;
        }

        internal virtual void SetSourceDirectory(string value)
        {
            this.SourcePath = value;
        }

        /// <summary>
        /// Combines the raw SourcePath fields from this node upward. For example, a root 'D:\data'
        /// with a child 'photos' gives 'D:\data\photos'. Any blank level returns empty. Unlike
        /// FullSourcePath, it ignores overrides and does not trim trailing backslashes.
        /// </summary>
        internal string SourceDirectoryPath
        {
            get
            {
                string result = string.Empty;
                for (CopySet lcs = this; lcs != null; lcs = lcs.Parent)
                {
                    if (TextHelper.IsNullOrWhiteSpace(lcs.SourcePath))
                        return string.Empty;
                    result = Path.Combine(lcs.SourcePath, result);
                }
                return result;
            }
        }

        internal virtual string GetTargetDirectory()
        {
            return this.TargetPath;
        }

        internal virtual void SetTargetDirectory(string value)
        {
            this.TargetPath = value;
        }

        /// <summary>
        /// Here only TargetDirectoryPath calls it; by default it returns the raw target.
        /// </summary>
        internal virtual string GetTargetBase()
        {
            return this.TargetPath;
        }

        /// <summary>
        /// Walks GetTargetBase upward, but a blank level stops the walk and returns what has been
        /// built so far instead of empty. For example, a child target 'out' under a root with a
        /// blank target gives 'out'.
        /// </summary>
        internal string TargetDirectoryPath
        {
            get
            {
                string result = string.Empty;
                for (CopySet lcs = this; lcs != null; lcs = lcs.Parent)
                {
                    if (TextHelper.IsNullOrWhiteSpace(lcs.GetTargetBase()))
                        return result;
                    result = Path.Combine(lcs.GetTargetBase(), result);
                }
                return result;
            }
        }

        /// <summary>
        /// Default roots are simply this node's own directories.
        /// </summary>
        internal virtual string GetSourceRoot()
        {
            return this.GetSourceDirectory();
        }

        internal virtual string GetTargetRoot()
        {
            return this.GetTargetDirectory();
        }

        /// <summary>
        /// Starts at -1 and adds one per node on the way up, so the root is 0, its children 1, and
        /// so on.
        /// </summary>
        internal int Depth
        {
            get
            {
                int result = -1;
                for (CopySet lcs = this; lcs != null; lcs = lcs.Parent)
                    ++result;
                return result;
            }
        }

        /// <summary>
        /// Prompting for a missing drive defaults to on when the root has no source item.
        /// </summary>
        internal bool CheckSourcePath(string caption)
        {
            bool prompt = (this.Root.GetSourceItem() != null) ? this.Root.GetSourceItem().PromptWhenMissing : true;
            // ValidateDirectory tests only the drive or share root of the full path, not the
            // directory itself.
            return ValidateDirectory(caption, this.FullSourcePath, true, prompt, true);
        }

        internal bool CheckTargetPath(string caption)
        {
            bool prompt = (this.Root.GetTargetItem() != null) ? this.Root.GetTargetItem().PromptWhenMissing : true;
            // Same as CheckSourcePath but for the target side, using the root's target item.
            return ValidateDirectory(caption, this.FullTargetPath, false, prompt, true);
        }

        /// <summary>
        /// Loops while the root of path is unavailable. On each pass, cancellation, prompting
        /// turned off or the user declining the main form's prompt ends the loop with false;
        /// accepting the prompt simply tests again. A blank path returns false without prompting,
        /// and an available root returns true at once.
        /// </summary>
        private bool ValidateDirectory(string caption, string path, bool isSource, bool prompt = true, bool log = true)
        {
            if (TextHelper.IsNullOrWhiteSpace(path))
                return false;

            bool result = true;
            string root = Utilities.GetRootPath(path);
            while (!Utilities.IsPathAvailable(root, -1))
            {
                if (this.Root.IsCancelled || !prompt || !MainForm.Instance.AskForMissingPath(MainForm.Instance, StringTable.MSG_PATH_MISSING_TITLE(), TextHelper.AppendNonEmptyString(caption, (isSource ? StringTable.SOURCE_LABEL() : StringTable.TARGET_LABEL()) + StringTable.MSG_PATH_MISSING_1() + root + StringTable.MSG_PATH_MISSING_2())))
                {
                    result = false;

                    // With logging off, the failure is returned without writing the error line.
                    if (!log)
                        break;

                    CopyScheduler.WriteLog(StringTable.STRERROR_1() + root + StringTable.STRERROR_2());
                    break;
                }

                // Logged after each accepted prompt, before the root is tested again.
                if (log)
                    CopyScheduler.WriteLog(StringTable.MSG_MULTIDIRCOPY());
            }
            return result;
        }

        /// <summary>
        /// Checks only direct children's raw SourcePath, using TextHelper.StartsWith with its flag
        /// set to true; grandchildren are not searched.
        /// </summary>
        internal bool MatchesChildSource(string path)
        {
            foreach (RelativeCopySet lcs in this.Children)
            {
                if (TextHelper.StartsWith(lcs.SourcePath, true, path))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Same test as HasAncestor: true when set is this node or any ancestor.
        /// </summary>
        internal bool HasSelfOrAncestor(CopySet set)
        {
            for (CopySet lcs = this; lcs != null; lcs = lcs.Parent)
            {
                if (set == lcs)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// A disabled node writes a log line only when it is in scope, but it returns false either
        /// way, which makes Copy skip its children too. An enabled node with both directories set
        /// then runs VerifySource(true), which also refreshes IsReady across its subtree.
        /// </summary>
        protected bool CanCopy(bool inScope)
        {
            if (!this.Enabled && inScope)
                CopyScheduler.WriteLog(StringTable.MSG_ERROR_COPYLINK() + this.DisplayPath + StringTable.MSG_COPYLINK_DISABLED());

            bool result = (this.Enabled && !TextHelper.IsNullOrEmpty(this.GetSourceDirectory()) && !TextHelper.IsNullOrEmpty(this.GetTargetDirectory()));
            if (result)
            {
                result = this.VerifySource(true);
                if (!result)
                    CopyScheduler.WriteLog(StringTable.MSG_ERROR_COPYLINK() + this.DisplayPath + StringTable.MSG_SOURCE_UNAVAILABLE());
            }

            return result;
        }

        /// <summary>
        /// Every node reads the single CurrentJob stored on the root, so SetJob on any node changes
        /// the job for the whole tree.
        /// </summary>
        internal CopyItem2 Job
        {
            get
            {
                return this.Root.CurrentJob;
            }
        }

        internal void SetJob(CopyItem2 job)
        {
            this.Root.CurrentJob = job;
        }

        /// <summary>
        /// Handles one origin directory against its mapped destination directory. Destination
        /// entries are indexed by lower-cased name, so matching ignores case, and a missing
        /// destination directory leaves the index empty, so every file counts as new.
        /// Subdirectories recurse only when IncludeSubdirectories is on and MatchesFilter accepts
        /// them, and files go to ProcessFile. A missing origin directory is recorded as a non-fatal
        /// error and logged without throwing.
        /// </summary>
        private void ProcessDirectory(string path, bool toTarget)
        {
            try
            {
                if (!Utilities.DirectoryExists(path, -1))
                {
                    string text = StringTable.MSG_DIR_MISSING_1() + path + StringTable.MSG_DIR_MISSING_2();
                    this.Job.AddError(new CopyError(path, text, false));

                    CopyScheduler.WriteLog(text);
                }
                else
                {
                    CopyItem2 job = this.Job;
                    DirectoryInfo currentDir = new DirectoryInfo(path);
                    string mappedPath = this.MapPath(path, toTarget);
                    DirectoryInfo mappedDir = new DirectoryInfo(mappedPath);
                    // A destination that does not exist yet gives an empty array rather than an
                    // exception.
                    FileSystemInfo[] mappedEntries = Utilities.DirectoryExists(mappedPath, -1) ? mappedDir.GetFileSystemInfos() : new FileSystemInfo[0];
                    Dictionary<string, FileSystemInfo> existing = new Dictionary<string, FileSystemInfo>();
                    Dictionary<string, FileSystemInfo> present;
                    foreach (FileSystemInfo entry in mappedEntries)
                        existing.Add(entry.Name.ToLower(), entry);
                    present = new Dictionary<string, FileSystemInfo>();
                    foreach (FileSystemInfo fileSystemInfo in currentDir.EnumerateFileSystemInfos())
                    {
                        // A cancel stops the scan. DeleteOrphans then checks the same flag and
                        // returns before deleting anything, so the partial present map is never
                        // acted on.
                        if (this.Root.IsCancelled)
                            break;

                        string name = fileSystemInfo.Name.ToLower();
                        present.Add(name, fileSystemInfo);
                        FileSystemInfo counterpart;
                        if (fileSystemInfo.Attributes.HasFlag(FileAttributes.Directory))
                        {
                            if (this.IncludeSubdirectories)
                            {
                                // The filter is evaluated relative to the full source path when
                                // scanning source to target, and relative to the full target path
                                // in the reverse pass.
                                string basePath = toTarget ? this.FullSourcePath : this.FullTargetPath;
                                if (this.MatchesFilter(fileSystemInfo.FullName, basePath))
                                    this.ProcessDirectory(fileSystemInfo.FullName, toTarget);
                            }
                        }
                        else
                        {
                            // Null when the destination has no entry of that name, which
                            // ProcessFile treats as a file not yet copied.
                            counterpart = existing.ContainsKey(name) ? existing[name] : null;
                            try
                            {
                                this.ProcessFile(fileSystemInfo, counterpart, toTarget);
                            }
                            catch (GridException)
                            {
                                // GridException is passed on to the caller, while any other
                                // per-file failure is recorded with the file's path and the scan
                                // moves on to the next entry.
                                throw;
                            }
                            catch (Exception ex)
                            {
                                string filePath = path + Path.DirectorySeparatorChar.ToString() + fileSystemInfo.Name;
                                job.AddError(new CopyError(filePath, StringTable.MSG_FILE_ERR() + filePath + StringTable.MSG_FILE_FAILED() + ex.Message, true));
                            }
                        }
                    }
                    // Runs only after the whole directory has been scanned, because present must
                    // list every origin entry before orphans can be judged.
                    if (job.Mode == CopyMode.SyncTargetWithSource)
                        this.DeleteOrphans(present, existing);
                }
            }
            catch (ApplicationException)
            {
                // MapPath throws ApplicationException for a path it cannot map; this is passed on
                // to the caller of Copy instead of being recorded here.
                throw;
            }
            catch (Exception ex)
            {
                // Any other failure, such as being denied access while enumerating, is recorded
                // against the directory and logged.
                this.Job.AddError(new CopyError(path, ex.Message, false));
                CopyScheduler.WriteLog(StringTable.MSG_ERR_DIR() + path + StringTable.MSG_ALRM_R() + ex.Message);
            }
        }

        /// <summary>
        /// Returns true when the file was copied or, in predict mode, would be. A file already in
        /// job.Results with the same source, target and direction is skipped, so a second visit in
        /// one run does nothing. Otherwise the file must pass ShouldCopy, then the mode rules
        /// against the existing destination entry, then the check for identical paths, then the
        /// check for a destination in use.
        /// </summary>
        private bool ProcessFile(FileSystemInfo file, FileSystemInfo existing, bool toTarget)
        {
            bool result = false;
            CopyItem2 job = this.Job;
            bool predict = job.Predict;
            CopyMode mode = job.Mode;
            // Counts every file handed in, including files that are skipped.
            job.Counters.ScannedFiles++;
            string src = file.FullName;
            string tgt = this.MapPath(file.FullName, toTarget);

            if (!job.Results.Contains(src, tgt, toTarget ? CopiedFileAction.CopyToTarget : CopiedFileAction.CopyToSource))
            {
                bool doit = this.ShouldCopy(file, toTarget);
                if (doit && existing != null)
                {
                    // Compares UTC write times. For example, in CopyNewer a destination written at
                    // 10:00 blocks an origin written at 09:00 or at 10:00, while an origin written
                    // at 10:01 is copied.
                    if (mode == CopyMode.CopyMissing)
                        doit = false;
                    else if ((mode == CopyMode.CopyNewer
                        || mode == CopyMode.SyncTargetWithSource
                        || mode == CopyMode.MergeSourceAndTarget)
                        && existing.LastWriteTimeUtc >= file.LastWriteTimeUtc)
                        doit = false;
                }

                // Stops a mapping that resolves back onto the origin file from copying a file onto
                // itself.
                if (doit && Utilities.PathEquals(src, tgt))
                    doit = false;
                if (doit && job.IsFileInUse(tgt))
                    doit = false;
                if (doit)
                {
                    // In predict mode no file is written, but the operation is still recorded, so
                    // predictions fill the same results and counters as a real run.
                    if (predict || job.CopyFile(src, tgt, toTarget))
                    {
                        result = true;
                        // SourceDirectory and TargetDirectory are always given in source and
                        // target terms. On a backward copy, src lies on the target side, so the
                        // two are swapped. Size is read from the origin file.
                        FileCopyOperation operation = new FileCopyOperation
                        {
                            Job = job,
                            Action = toTarget ? CopiedFileAction.CopyToTarget : CopiedFileAction.CopyToSource,
                            LastModified = file.LastWriteTime,
                            Name = file.Name,
                            Size = new FileInfo(src).Length,
                            SourceDirectory = Path.GetDirectoryName(toTarget ? src : tgt),
                            TargetDirectory = Path.GetDirectoryName(toTarget ? tgt : src)
                        };

                        CopyResult copyResult = job.Results.Add(operation);
                        // CopyCount and CopySize are recomputed from the whole results list after
                        // each add rather than incremented.
                        job.CopyCount = job.Results.NumCopyToTarget();
                        job.CopySize = job.Results.SizeCopyToTarget();

                        if (toTarget)
                        {
                            this.Statistics.CopyToSourceCount++;
                            this.Statistics.CopyToSourceSize += operation.Size;
                            job.Counters.ForwardCopies++;
                        }
                        else
                        {
                            this.Statistics.CopyToTargetCount++;
                            this.Statistics.CopyToTargetSize += operation.Size;
                            job.Counters.BackwardCopies++;
                        }

                        job.AddToTotals(job.Results, copyResult);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// A destination file is deleted, if ShouldCopy accepts it, when the origin has nothing of
        /// that name or has a directory of that name. A destination directory is deleted
        /// recursively only when nothing of that name exists on the origin and
        /// IncludeSubdirectories is on. Entries that are directories on both sides, or a file on
        /// the origin side with a directory on the destination side, are left alone. A failure on
        /// one entry is recorded and the loop continues.
        /// </summary>
        private void DeleteOrphans(Dictionary<string, FileSystemInfo> present, Dictionary<string, FileSystemInfo> existing)
        {
            foreach (string name in existing.Keys)
            {
                if (this.Root.IsCancelled)
                    return;

                try
                {
                    FileSystemInfo sourceEntry = present.ContainsKey(name) ? present[name] : null;
                    if (sourceEntry == null || sourceEntry.Attributes.HasFlag(FileAttributes.Directory))
                    {
                        FileSystemInfo targetEntry = existing[name];
                        if (!targetEntry.Attributes.HasFlag(FileAttributes.Directory))
                        {
                            if (this.ShouldCopy(targetEntry, false))
                                this.DeleteTargetFile(targetEntry.FullName);
                        }
                        else if (sourceEntry == null && this.IncludeSubdirectories)
                            this.DeleteTargetDirectory(targetEntry.FullName, false);
                    }
                }
                catch (Exception ex)
                {
                    this.Job.AddError(new CopyError(this.FullTargetPath + Path.DirectorySeparatorChar.ToString() + name, ex.Message, true));
                    CopyScheduler.WriteLog(StringTable.MSG_ERR_SYNC() + name + StringTable.MSG_ALRM_R() + ex.Message);
                }
            }
        }

        /// <summary>
        /// The file's details are read before deleting it, because FileInfo.Length throws once the
        /// file is gone. The deletion is recorded only when job.DeleteFile reports success.
        /// SourceDirectory is empty because no source file is involved.
        /// </summary>
        private void DeleteTargetFile(string path)
        {
            CopyItem2 job = this.Job;
            try
            {
                FileInfo fileInfo = new FileInfo(path);
                FileCopyOperation operation = new FileCopyOperation();
                operation.Job = job;
                operation.Action = CopiedFileAction.DeleteFromTarget;
                operation.LastModified = fileInfo.LastWriteTime;
                operation.Name = fileInfo.Name;
                operation.Size = fileInfo.Length;
                operation.SourceDirectory = string.Empty;
                operation.TargetDirectory = fileInfo.DirectoryName;

                if (job.DeleteFile(path))
                {
                    CopyResult copyResult = job.Results.Add(operation);
                    job.CopyCount = job.Results.NumCopyToTarget();
                    job.CopySize = job.Results.SizeCopyToTarget();
                    this.Statistics.DeleteFromTargetCount++;
                    this.Statistics.DeleteFromTargetSize += operation.Size;
                    job.Counters.Deletions++;
                    job.AddToTotals(job.Results, copyResult);
                }
            }
            catch (Exception ex)
            {
                job.AddError(new CopyError(path, ex.Message, true));
                CopyScheduler.WriteLog(StringTable.MSG_ERR_DELETE() + path + StringTable.MSG_ALRM_R() + ex.Message);
            }
        }

        /// <summary>
        /// Each subdirectory is handled recursively as it is met, and files that ShouldCopy accepts
        /// are deleted. The directory itself is removed only if it ends up completely empty and
        /// this is not a prediction, so a file the filter rejects keeps its directory and every
        /// directory above it. A cancel stops the enumeration, but the emptiness test still runs.
        /// </summary>
        private void DeleteTargetDirectory(string path, bool toTarget = false)
        {
            try
            {
                foreach (FileSystemInfo fileSystemInfo in new DirectoryInfo(path).EnumerateFileSystemInfos())
                {
                    if (this.Root.IsCancelled)
                        break;

                    if (fileSystemInfo.Attributes.HasFlag(FileAttributes.Directory))
                        this.DeleteTargetDirectory(fileSystemInfo.FullName, false);
                    else if (this.ShouldCopy(fileSystemInfo, toTarget))
                        this.DeleteTargetFile(fileSystemInfo.FullName);
                }
                if (!this.Job.Predict && new DirectoryInfo(path).GetFileSystemInfos().Count() == 0)
                    Utilities.DeleteDirectory(path);
            }
            catch (Exception ex)
            {
                this.Job.AddError(new CopyError(path, ex.Message, false));
                CopyScheduler.WriteLog(StringTable.MSG_ERR_DELETE_DIR() + path + StringTable.MSG_ALRM_R() + ex.Message);
            }
        }

        /// <summary>
        /// Moves a path from under the origin base to the same relative place under the destination
        /// base, ignoring case. For example, with origin 'D:\src' and destination 'E:\bak', the
        /// path 'D:\src\a\b.txt' leaves '\a\b.txt', the separator is dropped, and the result is
        /// 'E:\bak\a\b.txt'. The base itself maps to the destination base. A path such as
        /// 'D:\src2\x' fails the separator check and throws ApplicationException, as do a doubled
        /// separator and a path outside the base.
        /// </summary>
        private string MapPath(string path, bool toTarget)
        {
            string result = string.Empty;
            string basePath = this.GetOriginBase(toTarget);
            if (string.Compare(path, basePath, true) == 0)
                result = this.GetDestinationBase(toTarget);
            else
            {
                string destination = this.GetDestinationBase(toTarget);
                if (path.StartsWith(basePath, true, CultureInfo.CurrentCulture))
                {
                    string relative = path.Substring(basePath.Length);
                    if (relative[0] != Path.DirectorySeparatorChar && relative[0] != Path.AltDirectorySeparatorChar)
                        throw new ApplicationException(StringTable.MSG_BAD_RELATIVE() + relative + StringTable.GetString158());
                    relative = relative.Substring(1);
                    if (relative[0] == Path.DirectorySeparatorChar || relative[0] == Path.AltDirectorySeparatorChar)
                        throw new ApplicationException(StringTable.MSG_BAD_RELATIVE() + relative + StringTable.GetString158());
                    result = Path.Combine(destination, relative);
                }
                if (TextHelper.IsNullOrEmpty(result))
                    throw new ApplicationException(StringTable.MSG_FILE_ERR() + path + StringTable.MSG_NOT_UNDER() + basePath + StringTable.MSG_MAPPED_TO() + destination + StringTable.GetString158());
            }
            return result;
        }

        /// <summary>
        /// A node is in scope when the job has no scope node, or when the scope node is this node
        /// or one of its ancestors. A scoped run therefore still descends from the root and checks
        /// out-of-scope nodes with CanCopy, but processes files only inside the scope subtree. A
        /// node that fails CanCopy skips its whole subtree.
        /// </summary>
        protected internal void Copy()
        {
            bool inScope = (this.Job.ScopeCopySet == null || this.HasAncestor(this.Job.ScopeCopySet));
            if (this.CanCopy(inScope))
            {
                if (inScope)
                {
                    this.ProcessDirectory(this.FullSourcePath, true);

                    // Merge mode adds a second pass from target back to source after the forward
                    // pass.
                    if (this.Job.Mode == CopyMode.MergeSourceAndTarget)
                        this.ProcessDirectory(this.FullTargetPath, false);
                }
                foreach (RelativeCopySet lcs in this.Children)
                    lcs.Copy();
            }
        }

        /// <summary>
        /// With addToParent false, the child knows its parent but is not in Children, so it is not
        /// saved, counted or copied unless added later.
        /// </summary>
        internal RelativeCopySet AddChild(bool addToParent)
        {
            RelativeCopySet result = new RelativeCopySet
            {
                Parent = this
            };

            if (addToParent)
                this.Children.Add(result);

            return result;
        }

        /// <summary>
        /// Stays false until VerifySource has run on this node and on every ancestor above it.
        /// </summary>
        internal bool IsReady
        {
            get
            {
                return this.m_isReady;
            }
            private set
            {
                this.m_isReady = value;
            }
        }

        /// <summary>
        /// Recomputes IsReady for this node and then for its whole subtree, parents first, so a
        /// child is ready only when its parent is ready and its own full source path is reachable.
        /// Only the root, and only when lookupGroup is true and the root has LookupSourceGroup set,
        /// tries to connect with the registry's stored credentials and tests again; children are
        /// always called with false.
        /// </summary>
        internal bool VerifySource(bool lookupGroup)
        {
            this.IsReady = false;
            if (this.Parent == null || this.Parent.IsReady)
                this.IsReady = Utilities.IsPathAvailable(this.FullSourcePath, -1);
            if (this.Parent == null && lookupGroup && this.Root.LookupSourceGroup && !this.IsReady)
            {
                CopyGroup2 group = CopyScheduler.CopyRegistry.FindCredentialFor(this.FullSourcePath);
                if (group != null && group.TryConnect(false))
                    this.IsReady = Utilities.IsPathAvailable(this.FullSourcePath, -1);
            }
            foreach (RelativeCopySet lcs in this.Children)
                lcs.VerifySource(false);
            return this.IsReady;
        }

        internal bool EnsureTargetDirectory(bool lookupGroup)
        {
            // Only the root of the target path is tested at first, so when the drive or share is
            // reachable the method returns true without creating or checking the target directory
            // itself.
            bool result = Utilities.IsPathAvailable(Utilities.GetRootPath(this.FullTargetPath), -1);
            if (this.Parent == null && lookupGroup && this.Root.LookupTargetGroup && !result)
            {
                CopyGroup2 group = CopyScheduler.CopyRegistry.FindCredentialFor(this.FullTargetPath);
                if (group != null && group.TryConnect(false))
                    result = Utilities.IsPathAvailable(this.FullTargetPath, -1);
            }
            // Still unreachable: tries to create the full target directory, ignoring any error
            // from the attempt, and trusts only a successful reachability test afterwards.
            if (!result)
            {
                try
                {
                    Directory.CreateDirectory(this.FullTargetPath);
                    result = Utilities.IsPathAvailable(this.FullTargetPath, -1);
                }
                catch (Exception)
                {
                }
            }
            if (!result)
                CopyScheduler.WriteLog(StringTable.STRERROR_T() + this.FullTargetPath + StringTable.STRERROR_F());
            return result;
        }

        /// <summary>
        /// Empty when FilterUsage is UseParent, otherwise this node's own pattern; patterns from
        /// parents are never merged in.
        /// </summary>
        internal string FilterPattern
        {
            get
            {
                if (this.FilterUsage == FileFilterUsage.UseParent)
                    return string.Empty;
                return this.Filter.GetPattern();
            }
        }

        /// <summary>
        /// Adds up the subtree. A negative count on a node is reported as zero and also leaves its
        /// children's counts out of the sum. The direction and deletion totals below follow the
        /// same rule.
        /// </summary>
        internal int TotalCount
        {
            get
            {
                int result = this.Statistics.TotalCount;
                if (result < 0)
                    result = 0;
                else
                {
                    foreach (CopySet lcs in this.Children)
                        result += lcs.TotalCount;
                }
                return result;
            }
        }

        internal long TotalSize
        {
            get
            {
                long result = this.Statistics.TotalSize;
                if (result < 0L)
                    result = 0L;
                else
                {
                    foreach (CopySet lcs in this.Children)
                        result += lcs.TotalSize;
                }
                return result;
            }
        }

        internal int CopyToSourceCount
        {
            get
            {
                int result = this.Statistics.CopyToSourceCount;
                if (result < 0)
                    result = 0;
                else
                {
                    foreach (CopySet lcs in this.Children)
                        result += lcs.CopyToSourceCount;
                }
                return result;
            }
        }

        internal long CopyToSourceSize
        {
            get
            {
                long result = this.Statistics.CopyToSourceSize;
                if (result < 0L)
                    result = 0L;
                else
                {
                    foreach (CopySet lcs in this.Children)
                        result += lcs.CopyToSourceSize;
                }
                return result;
            }
        }

        internal int CopyToTargetCount
        {
            get
            {
                int result = this.Statistics.CopyToTargetCount;
                if (result < 0)
                    result = 0;
                else
                {
                    foreach (CopySet lcs in this.Children)
                        result += lcs.CopyToTargetCount;
                }
                return result;
            }
        }

        internal long CopyToTargetSize
        {
            get
            {
                long result = this.Statistics.CopyToTargetSize;
                if (result < 0L)
                    result = 0L;
                else
                {
                    foreach (CopySet lcs in this.Children)
                        result += lcs.CopyToTargetSize;
                }
                return result;
            }
        }

        internal int DeleteFromTargetCount
        {
            get
            {
                int result = this.Statistics.DeleteFromTargetCount;
                if (result < 0)
                    result = 0;
                else
                {
                    foreach (CopySet lcs in this.Children)
                        result += lcs.DeleteFromTargetCount;
                }
                return result;
            }
        }

        internal long DeleteFromTargetSize
        {
            get
            {
                long result = this.Statistics.DeleteFromTargetSize;
                if (result < 0L)
                    result = 0L;
                else
                {
                    foreach (CopySet lcs in this.Children)
                        result += lcs.DeleteFromTargetSize;
                }
                return result;
            }
        }

        /// <summary>
        /// Replaces the statistics of every node in the subtree with fresh ones stamped from the
        /// root's Job, with all counters at zero; a null job gives blank statistics.
        /// </summary>
        internal void ResetStatistics()
        {
            CopyItem2 job = this.Root.Job;
            this.Statistics = new CopyStatistics(job);
            foreach (RelativeCopySet lcs in this.Children)
                lcs.ResetStatistics();
        }

        /// <summary>
        /// forEachSource true means the file is on the source side. It is rejected when the root
        /// target directory is blank or when Utilities.IsSameOrInside places the file within it,
        /// and the filter is then evaluated relative to the root source directory. false swaps the
        /// two sides. For UseParent, AndParent and OrParent the parent's whole decision is used, so
        /// rules combine up the chain, and AndParent skips this node's filter once the parent says
        /// no.
        /// </summary>
        internal bool ShouldCopy(FileSystemInfo file, bool forEachSource)
        {
            bool result = false;
            if (forEachSource ? (!TextHelper.IsNullOrWhiteSpace(this.RootTargetDirectory) && !Utilities.IsSameOrInside(file.FullName, this.RootTargetDirectory)) : (!TextHelper.IsNullOrWhiteSpace(this.RootSourceDirectory) && !Utilities.IsSameOrInside(file.FullName, this.RootSourceDirectory)))
            {
                string path = forEachSource ? this.RootSourceDirectory : this.RootTargetDirectory;
                if (this.FilterUsage == FileFilterUsage.ReplaceParent || this.Parent == null)
                    result = this.Filter.ShouldICopy(file, path);
                else if (this.Parent != null)
                {
                    if (this.FilterUsage == FileFilterUsage.UseParent)
                        result = this.Parent.ShouldCopy(file, forEachSource);
                    else if (this.FilterUsage == FileFilterUsage.AndParent)
                        result = (this.Parent.ShouldCopy(file, forEachSource) && this.Filter.ShouldICopy(file, path));
                    else if (this.FilterUsage == FileFilterUsage.OrParent)
                        result = (this.Parent.ShouldCopy(file, forEachSource) || this.Filter.ShouldICopy(file, path));
                }
            }
            return result;
        }

        /// <summary>
        /// Directory version used while recursing. Unlike ShouldCopy, it consults only the
        /// immediate parent's Filter, not the parent's own usage rule, and applies no source/target
        /// exclusion.
        /// </summary>
        private bool MatchesFilter(string path, string path2)
        {
            bool result = false;
            if (this.FilterUsage == FileFilterUsage.ReplaceParent || this.Parent == null)
                result = this.Filter.ShouldICopy(path, path2);
            else if (this.Parent != null)
            {
                bool flag = this.Parent.Filter.ShouldICopy(path, path2);
                if (this.FilterUsage == FileFilterUsage.UseParent)
                    result = flag;
                else if (this.FilterUsage == FileFilterUsage.AndParent)
                    result = (flag && this.Filter.ShouldICopy(path, path2));
                else if (this.FilterUsage == FileFilterUsage.OrParent)
                    result = (flag || this.Filter.ShouldICopy(path, path2));
            }
            return result;
        }

        internal AbsoluteCopySet Root
        {
            get
            {
                CopySet lcs = this;
                while (lcs.Parent != null)
                    lcs = lcs.Parent;
                return lcs as AbsoluteCopySet;
            }
        }

        internal string RootTargetDirectory
        {
            get
            {
                return this.Root.FullTargetPath;
            }
        }

        /// <summary>
        /// Combines each level's GetTargetDirectory from this node upward, returns empty if any
        /// level is blank, then trims trailing backslashes, so a root target of 'E:\' alone becomes
        /// 'E:'.
        /// </summary>
        internal string FullTargetPath
        {
            get
            {
                string result = string.Empty;
                for (CopySet lcs = this; lcs != null; lcs = lcs.Parent)
                {
                    if (TextHelper.IsNullOrWhiteSpace(lcs.GetTargetDirectory()))
                        return string.Empty;
                    result = Path.Combine(lcs.GetTargetDirectory(), result);
                }
                result = result.TrimEnd(new char[] { '\\' });
                return result;
            }
        }

        /// <summary>
        /// With toTarget true the origin is the source side and the destination the target; false
        /// swaps them. MapPath pairs this method with GetOriginBase.
        /// </summary>
        private string GetDestinationBase(bool toTarget)
        {
            if (!toTarget)
                return this.FullSourcePath;
            return this.FullTargetPath;
        }

        private string GetOriginBase(bool toTarget)
        {
            if (!toTarget)
                return this.FullTargetPath;
            return this.FullSourcePath;
        }

        internal string RootSourceDirectory
        {
            get
            {
                return this.Root.FullSourcePath;
            }
        }

        /// <summary>
        /// Same construction as FullTargetPath on the source side; ProcessDirectory, MapPath and
        /// the availability checks all rely on it.
        /// </summary>
        internal string FullSourcePath
        {
            get
            {
                string result = string.Empty;
                for (CopySet lcs = this; lcs != null; lcs = lcs.Parent)
                {
                    if (TextHelper.IsNullOrWhiteSpace(lcs.GetSourceDirectory()))
                        return string.Empty;
                    result = Path.Combine(lcs.GetSourceDirectory(), result);
                }
                result = result.TrimEnd(new char[] { '\\' });
                return result;
            }
        }

        /// <summary>
        /// Builds a label from the root's Name followed by each lower level's source directory,
        /// joined by the table's separator. For example, a root named 'Backup' with child 'photos'
        /// and grandchild 'raw' gives 'Backup', separator, 'photos', separator, 'raw'. The root's
        /// own source directory is not included.
        /// </summary>
        internal string DisplayPath
        {
            get
            {
                string text = string.Empty;
                for (CopySet lcs = this; lcs != null; lcs = lcs.Parent)
                {
                    string previous = text;
                    text = (lcs.Parent == null) ? lcs.Root.Name : lcs.GetSourceDirectory();
                    if (!TextHelper.IsNullOrWhiteSpace(previous))
                        text = text + StringTable.PATH_SEPARATOR() + previous;
                }
                return text;
            }
        }
        #endregion Private methods
    }
}
