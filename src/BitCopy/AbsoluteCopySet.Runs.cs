using System;
using System.Collections.Generic;
using System.IO;
using Localization;
using Support;

namespace BitCopy
{
    /// <summary>
    /// The run side of a copy set: its current job and its runs history. The history is kept by
    /// set Id, so every copy of a set object shares it, and it is read from the set's silo folder
    /// the first time it is asked for.
    /// </summary>
    internal partial class AbsoluteCopySet
    {
        #region Private variables

        private static readonly Dictionary<string, List<CopyItem2>> runHistories = new Dictionary<string, List<CopyItem2>>();
        private readonly object syncRoot = new object();

        #endregion Private variables

        #region Internal variables

        /// <summary>
        /// The queued or running job, or null. Changed under GetSyncRoot().
        /// </summary>
        internal CopyItem2 CurrentJob = null;

        #endregion Internal variables

        #region Internal methods

        internal object GetSyncRoot()
        {
            return this.syncRoot;
        }

        /// <summary>
        /// True only once the job has left the queue.
        /// </summary>
        internal bool IsRunning()
        {
            CopyItem2 job = this.CurrentJob;
            return job != null && !job.IsQueued;
        }

        /// <summary>
        /// True while a job is queued or running.
        /// </summary>
        internal bool HasJob()
        {
            return this.CurrentJob != null;
        }

        internal string GetSiloFolder()
        {
            return Path.Combine(CopyScheduler.GetSiloRoot(), this.Id);
        }

        /// <summary>
        /// Every finished run of the set, links included, in the order they were added.
        /// </summary>
        internal List<CopyItem2> GetRuns()
        {
            lock (runHistories)
                return new List<CopyItem2>(this.GetHistory());
        }

        /// <summary>
        /// The runs with the given sub-key; the empty key gives the runs of the set itself.
        /// </summary>
        internal List<CopyItem2> GetJobs(string subKey)
        {
            lock (runHistories)
                return this.GetHistory().FindAll(run => run.LinkSubPath == subKey);
        }

        internal void AddRun(CopyItem2 run)
        {
            lock (runHistories)
                this.GetHistory().Add(run);
        }

        internal void RemoveRun(CopyItem2 run)
        {
            lock (runHistories)
                this.GetHistory().Remove(run);
        }

        /// <summary>
        /// Writes the runs with the given sub-key that are not in the silo yet. Returns true if
        /// there were any. A run that cannot be written stays unsaved for the next call.
        /// </summary>
        internal bool SaveUnsavedRuns(string subKey)
        {
            bool unsent = false;
            foreach (CopyItem2 run in this.GetJobs(subKey))
            {
                if (!run.IsSaved())
                {
                    unsent = true;
                    try
                    {
                        run.Save();
                    }
                    catch (Exception ex)
                    {
                        CopyScheduler.WriteLog(StringTable.MSG_FILE_ERR() + run.GetFilePath() + StringTable.MSG_FILE_FAILED() + ex.Message);
                    }
                }
            }
            return unsent;
        }

        /// <summary>
        /// Reads the file actions of a saved run of this set back into it. False if the run is not
        /// in this set's history or its file is gone.
        /// </summary>
        internal bool LoadResults(CopyItem2 run)
        {
            if (!this.GetRuns().Contains(run) || !File.Exists(run.GetFilePath()))
                return false;
            if (run.Results.Count == 0)
            {
                CopyItem2 stored = CopyItem2.Read(this, run.GetFilePath(), true);
                foreach (CopyResult result in stored.Results)
                    result.Operation.Job = run;
                run.Results = stored.Results;
            }
            return true;
        }

        #endregion Internal methods

        #region Private methods

        /// <summary>
        /// Call under the runHistories lock. Unreadable files are left out.
        /// </summary>
        private List<CopyItem2> GetHistory()
        {
            List<CopyItem2> history;
            if (!runHistories.TryGetValue(this.Id, out history))
            {
                history = new List<CopyItem2>();
                string folder = this.GetSiloFolder();
                if (Directory.Exists(folder))
                {
                    string[] files = Directory.GetFiles(folder, "*" + CopyScheduler.SiloFileExtension);
                    Array.Sort(files, StringComparer.OrdinalIgnoreCase);
                    foreach (string file in files)
                    {
                        try
                        {
                            history.Add(CopyItem2.Read(this, file, false));
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
                runHistories.Add(this.Id, history);
            }
            return history;
        }

        #endregion Private methods
    }
}
