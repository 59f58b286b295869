using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using App.Binding;
using BitCopy;
using Localization;

namespace Support
{
    /// <summary>
    /// The copy queue. Each set handed in gets a job built from its Plan at once, so it shows as
    /// queued; one worker thread then runs the jobs in turn. A set's cancel flag stops its running
    /// job and drops its queued ones.
    /// </summary>
    internal static class CopySessions
    {
        #region Private variables

        private static readonly object queueLock = new object();
        private static readonly List<CopyItem2> queue = new List<CopyItem2>();
        private static readonly AutoResetEvent wakeUp = new AutoResetEvent(false);
        private static CopyItem2 running = null;
        private static Thread worker = null;
        private static bool closing = false;
        private static long lastStamp = 0L;

        #endregion Private variables

        #region Internal methods

        /// <summary>
        /// Starts the worker, then marks which sources are available.
        /// </summary>
        internal static void Instantiate()
        {
            lock (queueLock)
            {
                closing = false;
                if (worker == null)
                {
                    worker = new Thread(Work);
                    worker.IsBackground = true;
                    worker.Start();
                }
            }
            MarkSources();
        }

        /// <summary>
        /// Queues one job per set. A set that has no job yet shows this one as its queued job.
        /// </summary>
        internal static void Enqueue(IEnumerable<AbsoluteCopySet> copySets)
        {
            lock (queueLock)
            {
                foreach (AbsoluteCopySet copySet in copySets)
                {
                    CopyItem2 job = new CopyItem2(copySet);
                    lock (copySet.GetSyncRoot())
                    {
                        if (copySet.CurrentJob == null)
                            copySet.CurrentJob = job;
                    }
                    queue.Add(job);
                }
            }
            wakeUp.Set();
            CopyScheduler.RaiseStateChanged();
        }

        /// <summary>
        /// The sets with a running or queued job, the running one first.
        /// </summary>
        internal static IEnumerable<AbsoluteCopySet> GetActive()
        {
            lock (queueLock)
            {
                List<AbsoluteCopySet> result = new List<AbsoluteCopySet>();
                if (running != null)
                    result.Add(running.Parent);
                foreach (CopyItem2 job in queue)
                    result.Add(job.Parent);
                return result.Distinct().ToList();
            }
        }

        /// <summary>
        /// Cancels the running job, drops the queued ones and stops the worker. It waits a few
        /// seconds at most, so a worker blocked on the main window cannot hold up the exit.
        /// </summary>
        internal static void Close()
        {
            Thread stopping;
            lock (queueLock)
            {
                closing = true;
                if (running != null)
                    running.Parent.IsCancelled = true;
                foreach (CopyItem2 job in queue)
                {
                    lock (job.Parent.GetSyncRoot())
                    {
                        if (job.Parent.CurrentJob == job)
                            job.Parent.CurrentJob = null;
                    }
                }
                queue.Clear();
                stopping = worker;
                worker = null;
            }
            wakeUp.Set();
            if (stopping != null)
                stopping.Join(5000);
        }

        /// <summary>
        /// Checks which sources are available, for every node not busy copying, so the grid can
        /// show them.
        /// </summary>
        internal static void MarkSources()
        {
            foreach (ReminderNode node in CopyScheduler.CopyRegistry.FlatEntries())
            {
                if (!node.HasJob())
                    node.VerifySources(false);
            }
            CopyScheduler.RaiseStateChanged();
        }

        #endregion Internal methods

        #region Private methods

        private static void Work()
        {
            while (true)
            {
                CopyItem2 job = null;
                lock (queueLock)
                {
                    if (closing)
                        return;
                    if (queue.Count > 0)
                    {
                        job = queue[0];
                        queue.RemoveAt(0);
                        running = job;
                    }
                }
                if (job == null)
                {
                    wakeUp.WaitOne();
                    continue;
                }
                Run(job);
                lock (queueLock)
                    running = null;
            }
        }

        /// <summary>
        /// Runs one job: checks source and target, walks the tree, records the run in the set's
        /// history and silo, logs it and saves the statistics. An error that stops the walk is
        /// kept as the run's note.
        /// </summary>
        private static void Run(CopyItem2 job)
        {
            AbsoluteCopySet copySet = job.Parent;
            if (copySet.IsCancelled)
            {
                EndJob(job);
                CopyScheduler.RaiseStateChanged();
                return;
            }

            DateTime now = DateTime.Now;
            lastStamp = Math.Max(now.ToFileTimeUtc(), lastStamp + 1);
            lock (copySet.GetSyncRoot())
            {
                copySet.SetJob(job);
                job.Start(now, lastStamp);
            }
            copySet.ResetStatistics();
            CopyScheduler.RaiseStateChanged();

            bool completed = false;
            try
            {
                if (copySet.CheckSourcePath(copySet.Name) && copySet.CheckTargetPath(copySet.Name) && copySet.EnsureTargetDirectory(true))
                {
                    copySet.Copy();
                    completed = !copySet.IsCancelled;
                }
            }
            catch (Exception ex)
            {
                job.Note = ex.Message;
                CopyScheduler.WriteLog(StringTable.MSG_ERROR_COPYLINK() + copySet.DisplayPath + StringTable.MSG_ALRM_R() + ex.Message);
            }
            job.Finish(completed);
            copySet.AddRun(job);
            CopyJournalView.AddNewRun(job);
            copySet.SaveUnsavedRuns(job.LinkSubPath);
            EndJob(job);

            if (!job.IsFailed && CopyScheduler.Config.LogSuccessfulRuns)
                CopyScheduler.WriteLog(copySet.DisplayPath + StringTable.LabelSeparator() + CopyModeExtensions.GetCopyModeLabel(job.Mode)
                    + StringTable.sComma() + string.Format(StringTable.sgStringNumberHelper(), StringTable.sgNumberOfFilesCopied(), job.CopyCount)
                    + StringTable.sComma() + string.Format(StringTable.sgStringNumberHelper(), StringTable.sgNumberOfFilesUpdated(), job.UpdatedCount)
                    + StringTable.sComma() + string.Format(StringTable.sgStringNumberHelper(), StringTable.sgNumberOfFilesDeleted(), job.DeletedCount));

            CopyScheduler.PublishStatus();
            CopyScheduler.RaiseStateChanged();
        }

        /// <summary>
        /// Hands the set on to its next queued job, if any. The cancel flag is cleared only when no
        /// job of the set is left.
        /// </summary>
        private static void EndJob(CopyItem2 job)
        {
            AbsoluteCopySet copySet = job.Parent;
            lock (queueLock)
            {
                CopyItem2 next = queue.FirstOrDefault(queued => queued.Parent == copySet);
                lock (copySet.GetSyncRoot())
                {
                    if (copySet.CurrentJob == job)
                        copySet.CurrentJob = next;
                }
                if (next == null)
                    copySet.IsCancelled = false;
            }
        }

        #endregion Private methods
    }
}
