using System;
using System.IO;
using System.Threading;
using App.Binding;
using Localization;
using Support;
using ErrorEventArgs = Support.ErrorEventArgs;

namespace App.Tree
{
    /// <summary>
    /// Runs a filter condition over the files of a folder on a worker thread and reports each
    /// file it checks, errors, a summary and the end. Its events come from the worker.
    /// </summary>
    internal class FilterTester
    {
        /// <summary>
        /// The scan stops once the count passes this, so at most one more is counted.
        /// </summary>
        private const int FileLimit = 1000;

        private string folderPath;
        private bool includeSubfolders;
        private ConditionBase condition;
        private bool matchesOnly;
        private volatile bool running;
        private volatile bool cancelled;
        /// <summary>
        /// Set by Abort: the scan stops and raises nothing more.
        /// </summary>
        private volatile bool aborted;

        private event EventHandler<ValueEventArgs2> Result;
        private event EventHandler<InfoEventArgs> Info;
        private event EventHandler<ErrorEventArgs> Error;
        private event EventHandler Finished;
        private event EventHandler StateChanged;

        internal int ProcessedCount { get; private set; }

        internal int MatchedCount { get; private set; }

        internal bool IsRunning()
        {
            return running;
        }

        /// <summary>
        /// The cap counts processed files, or only matches when matchesOnly is set.
        /// </summary>
        private bool LimitReached()
        {
            return (matchesOnly ? MatchedCount : ProcessedCount) > FileLimit;
        }

        /// <summary>
        /// Resets the counters, so one tester serves test after test.
        /// </summary>
        internal void Start(string path, bool recursive, ConditionBase filterCondition, bool onlyMatches)
        {
            folderPath = path;
            includeSubfolders = recursive;
            condition = filterCondition;
            matchesOnly = onlyMatches;
            ProcessedCount = MatchedCount = 0;
            cancelled = aborted = false;
            running = true;
            RaiseStateChanged();
            new Thread(Run) { IsBackground = true }.Start();
        }

        internal void Cancel()
        {
            cancelled = true;
        }

        internal void Abort()
        {
            aborted = true;
            cancelled = true;
        }

        private void Run()
        {
            try
            {
                ScanFolder(new DirectoryInfo(folderPath));
                if (!aborted)
                    Info?.Invoke(this, new InfoEventArgs(string.Format(StringTable.GetString2176(), ProcessedCount, MatchedCount)));
            }
            catch (Exception ex)
            {
                RaiseError(ex.Message);
            }
            finally
            {
                running = false;
                if (!aborted)
                    Finished?.Invoke(this, EventArgs.Empty);
                RaiseStateChanged();
            }
        }

        /// <summary>
        /// Files first, then subfolders. A subfolder that cannot be read is reported and skipped.
        /// </summary>
        private void ScanFolder(DirectoryInfo folder)
        {
            foreach (FileInfo file in folder.EnumerateFiles())
            {
                if (cancelled || LimitReached())
                    return;
                // Pauses briefly every 1000 files, starting with the first, to give time to other
                // threads.
                if (ProcessedCount % 1000 == 0)
                    Thread.Sleep(10);

                ColumnFilters item = new ColumnFilters(file, folderPath);
                item.Matched = condition.EvaluateSafe(item).State == CheckResult.CheckState2.Matched;
                ProcessedCount++;
                if (item.Matched)
                    MatchedCount++;
                // In matches-only mode, files that do not match are counted but not reported.
                if ((!matchesOnly || item.Matched) && !aborted)
                    Result?.Invoke(this, new ValueEventArgs2(item));
            }
            if (includeSubfolders)
            {
                foreach (DirectoryInfo subfolder in folder.EnumerateDirectories())
                {
                    if (cancelled || LimitReached())
                        return;
                    try
                    {
                        ScanFolder(subfolder);
                    }
                    catch (UnauthorizedAccessException ex)
                    {
                        RaiseError(ex.Message);
                    }
                }
            }
        }

        private void RaiseError(string message)
        {
            if (!aborted)
                Error?.Invoke(this, new ErrorEventArgs(message));
        }

        private void RaiseStateChanged()
        {
            if (!aborted)
                StateChanged?.Invoke(this, EventArgs.Empty);
        }

        internal void AddResult(EventHandler<ValueEventArgs2> handler)
        {
            Result += handler;
        }

        internal void RemoveResult(EventHandler<ValueEventArgs2> handler)
        {
            Result -= handler;
        }

        internal void AddInfo(EventHandler<InfoEventArgs> handler)
        {
            Info += handler;
        }

        internal void RemoveInfo(EventHandler<InfoEventArgs> handler)
        {
            Info -= handler;
        }

        internal void AddError(EventHandler<ErrorEventArgs> handler)
        {
            Error += handler;
        }

        internal void RemoveError(EventHandler<ErrorEventArgs> handler)
        {
            Error -= handler;
        }

        internal void AddFinished(EventHandler handler)
        {
            Finished += handler;
        }

        internal void RemoveFinished(EventHandler handler)
        {
            Finished -= handler;
        }

        internal void AddStateChanged(EventHandler handler)
        {
            StateChanged += handler;
        }

        internal void RemoveStateChanged(EventHandler handler)
        {
            StateChanged -= handler;
        }
    }
}
