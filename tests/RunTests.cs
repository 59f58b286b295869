/*
 * Drives real copy runs against temporary folders and checks the files on disk, the run records
 * and the windows that list them. Runs are started the ways the program starts them: the main
 * window's copy-now menu, CopySessions.Enqueue with a plan, a group's StartCopy, and
 * CopyScheduler.CheckSchedules for reminders. The copying happens off the UI thread, so every test
 * waits with WaitIdle before it reads results; WaitIdle pumps window messages until no session is
 * active. Write stamps a file with its folder's path and a chosen time, so the content shows which
 * side a copy came from.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using App.Binding;
using BitCopy;
using Localization;
using Support;
using Xunit;
using CopyMode = BitCopy.CopySet.CopyMode;

namespace App.Tests
{
    /// <summary>
    /// Copy runs through the copy queue as the scheduler and the main window start them, their
    /// modes on real folders, schedules, cancel, groups and the journal.
    /// </summary>
    public class RunTests
    {
        [Fact]
        public void CopyNowFromTheMainWindowCopiesAFolder()
        {
            TestEnv.NewDataRoot();
            string source = TestEnv.NewFolder("a.txt", "sub/b.txt"), target = TestEnv.NewFolder();
            MainForm form = TestEnv.Start();
            AbsoluteCopySet set = AddSet(form, "Docs", source, target);
            // Opening the journal first makes CopyJournalView.Current available for the wait
            // below.
            TestEnv.Click(form, StringTable.MenuJournal());

            ClickCopyNow(form, CopyMode.CopyNewer);
            WaitIdle();
            // The runs tab of the selected set and the open journal list the new run.
            Until(() => TestEnv.Find<CopyRunSummaryGridView>(form).Rows.Count == 1);
            Until(() => TestEnv.Find<JournalRunsGridView>(CopyJournalView.Current).Rows.Count == 1);

            // Test files hold the text given to NewFolder, so the target's contents show that both
            // files came over with their subfolder.
            Assert.Equal("a.txt", File.ReadAllText(Path.Combine(target, "a.txt")));
            Assert.Equal("sub/b.txt", File.ReadAllText(Path.Combine(target, "sub", "b.txt")));
            CopyItem2 run = Assert.Single(set.GetRuns());
            Assert.Equal(2L, run.CopyCount);
            Assert.False(run.IsFailed);
            form.Close();
        }

        [Fact]
        public void NewerAllAndMissingEachOverwriteWhatTheirRuleAllows()
        {
            TestEnv.NewDataRoot();
            MainForm form = TestEnv.Start();
            // For each mode, these are the files whose target text should end up equal to the
            // source's. old.txt is newer in the source and kept.txt is newer in the target.
            var expected = new[]
            {
                (CopyMode.CopyNewer, new[] { "new.txt", "old.txt", "sub/deep.txt" }),
                (CopyMode.CopyAll, new[] { "new.txt", "old.txt", "kept.txt", "sub/deep.txt" }),
                (CopyMode.CopyMissing, new[] { "new.txt", "sub/deep.txt" }),
            };
            foreach (var (mode, copied) in expected)
            {
                // Each mode gets fresh folders and its own set, named after the mode.
                string source = TestEnv.NewFolder("new.txt", "old.txt", "kept.txt", "sub/deep.txt"), target = TestEnv.NewFolder();
                // The source and target copies of old.txt and kept.txt differ in content as well
                // as in write time.
                Write(target, "old.txt", DateTime.UtcNow.AddDays(-2));
                Write(source, "old.txt", DateTime.UtcNow.AddDays(-1));
                Write(source, "kept.txt", DateTime.UtcNow.AddDays(-2));
                Write(target, "kept.txt", DateTime.UtcNow.AddDays(-1));

                CopyItem2 run = RunNow(AddSet(form, mode.ToString(), source, target), mode);

                foreach (string file in new[] { "new.txt", "old.txt", "kept.txt", "sub/deep.txt" })
                    Assert.True(copied.Contains(file) == (Read(target, file) == Read(source, file)), mode + " " + file);
                Assert.Equal(copied.Length, run.CopyCount);
                Assert.Equal(mode, run.Mode);
            }
            form.Close();
        }

        [Fact]
        public void SyncCopiesNewerAndDeletesTheTargetsOrphanFilesAndFolders()
        {
            TestEnv.NewDataRoot();
            MainForm form = TestEnv.Start();
            // The target's a.txt is a day older than the source's. The target also holds three
            // orphans: one at the top, one in the shared subfolder and one in a folder the source
            // lacks.
            string source = TestEnv.NewFolder("a.txt", "sub/b.txt"), target = TestEnv.NewFolder("orphan.txt", "sub/orphan.txt", "gone/x.txt");
            Write(target, "a.txt", DateTime.UtcNow.AddDays(-1));

            CopyItem2 run = RunNow(AddSet(form, "Sync", source, target), CopyMode.SyncTargetWithSource);

            Assert.Equal("a.txt", Read(target, "a.txt"));
            Assert.Equal("sub/b.txt", Read(target, "sub/b.txt"));
            Assert.False(File.Exists(Path.Combine(target, "orphan.txt")));
            Assert.False(File.Exists(Path.Combine(target, "sub", "orphan.txt")));
            Assert.False(Directory.Exists(Path.Combine(target, "gone")));
            // Two copies, a.txt and sub/b.txt, and three deletions are expected, and the source
            // keeps its files.
            Assert.Equal(2L, run.CopyCount);
            Assert.Equal(3L, run.DeletedCount);
            Assert.True(File.Exists(Path.Combine(source, "a.txt")));
            form.Close();
        }

        [Fact]
        public void MergeCopiesEachSidesMissingAndNewerFilesToTheOther()
        {
            TestEnv.NewDataRoot();
            MainForm form = TestEnv.Start();
            string source = TestEnv.NewFolder("s.txt"), target = TestEnv.NewFolder("t.txt");
            // both.txt is newer in the target, so the merge is expected to carry the target's
            // version back into the source.
            Write(source, "both.txt", DateTime.UtcNow.AddDays(-2));
            Write(target, "both.txt", DateTime.UtcNow.AddDays(-1));

            CopyItem2 run = RunNow(AddSet(form, "Merge", source, target), CopyMode.MergeSourceAndTarget);

            Assert.Equal("s.txt", Read(target, "s.txt"));
            Assert.Equal("t.txt", Read(source, "t.txt"));
            // Write filled the target's both.txt with the target path, so this text proves the
            // direction of the copy.
            Assert.Equal(target, Read(source, "both.txt"));
            // The test expects one copy and two updates for these three transfers.
            Assert.Equal(1L, run.CopyCount);
            Assert.Equal(2L, run.UpdatedCount);
            form.Close();
        }

        [Fact]
        public void PredictCountsWhatASyncWouldDoAndChangesNothing()
        {
            TestEnv.NewDataRoot();
            MainForm form = TestEnv.Start();
            string source = TestEnv.NewFolder("a.txt"), target = TestEnv.NewFolder("orphan.txt", "gone/x.txt");

            // Predict mode counts the one copy and two deletions a sync would make, while every
            // file stays where it was.
            CopyItem2 run = RunNow(AddSet(form, "Predict", source, target), CopyMode.SyncTargetWithSource, true);

            Assert.True(run.Predict);
            Assert.Equal(1L, run.CopyCount);
            Assert.Equal(2L, run.DeletedCount);
            Assert.False(File.Exists(Path.Combine(target, "a.txt")));
            Assert.True(File.Exists(Path.Combine(target, "orphan.txt")));
            Assert.True(File.Exists(Path.Combine(target, "gone", "x.txt")));
            form.Close();
        }

        [Fact]
        public void AReminderDueNowStartsOneRunThroughCheckSchedules()
        {
            TestEnv.NewDataRoot();
            MainForm form = TestEnv.Start();
            string source = TestEnv.NewFolder("a.txt"), target = TestEnv.NewFolder();
            var set = new AbsoluteCopySet { Name = "Due", SourcePath = source, TargetPath = target };
            // A reminder for a time one minute ago today is due at once.
            DateTime due = DateTime.Now.AddMinutes(-1);
            set.Reminders.Add(new ScheduledCopyJob(due.TimeOfDay) { Enabled = true, CopyMode = CopyMode.CopyAll });
            AddSet(form, set);

            // The first check starts the run. After that run ends the same reminder is not due
            // again, so the second check starts none.
            Assert.True(CopyScheduler.CheckSchedules());
            WaitIdle();
            Assert.False(CopyScheduler.CheckSchedules());
            WaitIdle();

            Assert.Equal("a.txt", Read(target, "a.txt"));
            CopyItem2 run = Assert.Single(set.GetRuns());
            Assert.Equal(CopyMode.CopyAll, run.Mode);
            // The run records the reminder's due time as its schedule, not the time it started.
            Assert.Equal(due, run.Schedule);
            form.Close();
        }

        [Fact]
        public void AnAskFirstReminderRunsNowOrIsPutOffAsTheDialogAnswers()
        {
            TestEnv.NewDataRoot();
            MainForm form = TestEnv.Start();
            string sourceNow = TestEnv.NewFolder("a.txt"), targetNow = TestEnv.NewFolder();
            string sourceLater = TestEnv.NewFolder("b.txt"), targetLater = TestEnv.NewFolder();
            DateTime due = DateTime.Now.AddMinutes(-1);
            var now = new AbsoluteCopySet { Name = "Now", SourcePath = sourceNow, TargetPath = targetNow };
            var later = new AbsoluteCopySet { Name = "Later", SourcePath = sourceLater, TargetPath = targetLater };
            foreach (AbsoluteCopySet set in new[] { now, later })
            {
                set.Reminders.Add(new ScheduledCopyJob(due.TimeOfDay) { Enabled = true, AskToRun = true, CopyMode = CopyMode.CopyAll });
                AddSet(form, set);
            }
            int asked = 0;
            // The timer runs on the UI thread while CheckSchedules shows each ask dialog modally.
            // It answers "run now" for the Now set and "later" for the other, choosing the radio
            // button through its private field.
            var answer = new System.Windows.Forms.Timer { Interval = 100 };
            answer.Tick += (s, e) =>
            {
                RunScheduleDialog dialog = Application.OpenForms.OfType<RunScheduleDialog>().FirstOrDefault(f => f.Visible);
                if (dialog == null)
                    return;
                asked++;
                string radio = dialog.CurrentJob.GetTarget() == now ? "runNowRadio" : "runLaterRadio";
                ((RadioButton)typeof(RunScheduleDialog).GetField(radio, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(dialog)).Checked = true;
                TestEnv.PressOk(dialog);
            };
            answer.Start();

            Assert.True(CopyScheduler.CheckSchedules());
            WaitIdle();
            answer.Dispose();

            // One dialog per set is expected.
            Assert.Equal(2, asked);
            Assert.Equal("a.txt", Read(targetNow, "a.txt"));
            Assert.Single(now.GetRuns());
            Assert.False(File.Exists(Path.Combine(targetLater, "b.txt")));
            Assert.Empty(later.GetRuns());
            // Putting off is expected to add a second reminder to Later: a one-time trigger that
            // no longer asks and lies in the future.
            ScheduledCopyJob putOff = later.Reminders[1];
            Assert.IsType<App.Tree.OneTimeTrigger>(putOff.Frequency);
            Assert.False(putOff.AskToRun);
            Assert.True(putOff.GetNextRunTime(DateTime.Now) > DateTime.Now);
            // Later was added last, so it is the selected set and its schedules tab shows both of
            // its reminders.
            Assert.Equal(2, TestEnv.Find<SchedulersGridView>(form).Rows.Count); // the selected set's tab lists it
            form.Close();
        }

        /// <summary>
        /// The first run is held on its worker thread, so that the second can be queued and both
        /// cancelled before any file is copied.
        /// </summary>
        [Fact]
        public void CancelStopsTheRunningRunAndDropsAQueuedOne()
        {
            TestEnv.NewDataRoot();
            MainForm form = TestEnv.Start();
            string source1 = TestEnv.NewFolder("a.txt"), target1 = TestEnv.NewFolder();
            string source2 = TestEnv.NewFolder("b.txt"), target2 = TestEnv.NewFolder();
            AbsoluteCopySet running = AddSet(form, "Running", source1, target1);
            AbsoluteCopySet queued = AddSet(form, "Queued", source2, target2);
            CopyWrappersGridView grid = TestEnv.Find<CopyWrappersGridView>(form);

            // Holds the worker once the run has started and before it walks the folders.
            int ui = Thread.CurrentThread.ManagedThreadId;
            var held = new ManualResetEventSlim(false);
            var gate = new ManualResetEventSlim(false);
            // Only the first state change seen off the UI thread while Running runs blocks, for at
            // most ten seconds, until the gate opens.
            EventHandler<EventArgs> hold = (s, e) =>
            {
                if (Thread.CurrentThread.ManagedThreadId != ui && running.IsRunning() && !held.IsSet)
                {
                    held.Set();
                    gate.Wait(10000);
                }
            };
            CopyScheduler.AddStateChangedListener(hold);
            try
            {
                grid.SelectCopySet(running);
                ClickCopyNow(form, CopyMode.CopyAll);
                Until(() => held.IsSet);
                grid.SelectCopySet(queued);
                ClickCopyNow(form, CopyMode.CopyAll);
                // The second set waits in the queue behind the held run.
                Assert.True(queued.HasJob());

                // Queued is selected when the window's cancel command is clicked. The running set
                // is then cancelled through its row's context menu, which the Apps key opens.
                TestEnv.Click(form, StringTable.CancelCopyText());
                grid.SelectCopySet(running);
                typeof(CopyWrappersGridView).GetMethod("OnKeyDown", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .Invoke(grid, new object[] { new KeyEventArgs(Keys.Apps) }); // the row's context menu
                ToolStripMenuItem cancel = TestEnv.Field<ToolStripMenuItem>(grid, "cancelCopyMenuItem");
                // The context menu's cancel item is expected to be enabled for a running set.
                Assert.True(cancel.Enabled);
                cancel.PerformClick();
                TestEnv.Field<ContextMenuStrip>(grid, "contextMenu").Close();
            }
            finally
            {
                // The gate opens in finally, so the worker is released even when an assertion
                // above fails. The listener is removed only once everything is idle.
                gate.Set();
                WaitIdle();
                CopyScheduler.RemoveStateChangedListener(hold);
            }

            Assert.Empty(Directory.GetFileSystemEntries(target1));
            // The cancelled run is recorded as failed with nothing copied, the queued set leaves
            // no run, and neither set stays marked cancelled.
            Assert.True(Assert.Single(running.GetRuns()).IsFailed);
            Assert.Empty(Directory.GetFileSystemEntries(target2));
            Assert.Empty(queued.GetRuns());
            Assert.False(running.IsCancelled || queued.IsCancelled);
            form.Close();
        }

        /// <summary>
        /// Runs each link through a group copy. The runs are filed under each link's SubPath, and
        /// the second link's run goes to its overriding target.
        /// </summary>
        [Fact]
        public void AGroupRunsEachLinkUnderItsSubPathWithTheLinksTargetOverride()
        {
            TestEnv.NewDataRoot();
            MainForm form = TestEnv.Start();
            string source1 = TestEnv.NewFolder("a.txt"), target1 = TestEnv.NewFolder();
            string source2 = TestEnv.NewFolder("b.txt"), target2 = TestEnv.NewFolder(), overridden = TestEnv.NewFolder();
            AbsoluteCopySet set1 = AddSet(form, "One", source1, target1);
            AbsoluteCopySet set2 = AddSet(form, "Two", source2, target2);
            var group = new CopyGroup { Name = "Group" };
            var link1 = new CopySetLink(set1) { Group = group };
            var link2 = new CopySetLink(set2) { Group = group, TargetPath = overridden };
            group.Links.Add(link1);
            group.Links.Add(link2);
            CopyScheduler.CopyRegistry.CopyGroups.Add(group);
            CopyScheduler.CopyRegistry.SortEverything();

            // StartCopy's result goes straight to the queue, as RunNow does with a set.
            CopySessions.Enqueue(group.StartCopy(false, false, CopyMode.UseCopyLinkManualModes, DateTime.Now));
            WaitIdle();

            Assert.Equal("a.txt", Read(target1, "a.txt"));
            Assert.Equal("b.txt", Read(overridden, "b.txt"));
            // The set's own target stays empty because the link's override replaces it.
            Assert.Empty(Directory.GetFileSystemEntries(target2));
            Assert.Single(set1.GetJobs(link1.SubPath));
            CopyItem2 run = Assert.Single(set2.GetJobs(link2.SubPath));
            Assert.Equal(overridden, run.ToPath);
            // The group run leaves no run filed under the set's own empty SubPath.
            Assert.Empty(set2.GetJobs(string.Empty));
            form.Close();
        }

        [Fact]
        public void TheJournalOfARunWithItsCountsAndErrorsComesBackAfterARestart()
        {
            TestEnv.NewDataRoot();
            MainForm form = TestEnv.Start();
            // A file named sub in the target blocks the folder that sub/b.txt needs, so that copy
            // fails while a.txt succeeds.
            string source = TestEnv.NewFolder("a.txt", "sub/b.txt"), target = TestEnv.NewFolder("sub"); // a file where b.txt's folder goes
            AbsoluteCopySet set = AddSet(form, "Journal", source, target);
            CopyItem2 made = RunNow(set, CopyMode.CopyAll);

            form = TestEnv.Restart(form);

            AbsoluteCopySet read = CopyScheduler.CopyRegistry.FindCopySetByName("Journal");
            CopyItem2 run = Assert.Single(read.GetRuns());
            // The reloaded record is a new object carrying the same timestamp, mode, counts,
            // failure, error path and folders.
            Assert.NotSame(made, run);
            Assert.Equal(made.TimeStamp, run.TimeStamp);
            Assert.Equal(CopyMode.CopyAll, run.Mode);
            Assert.Equal(1L, run.CopyCount);
            Assert.True(run.IsFailed);
            CopyError error = Assert.Single(run.Issues);
            Assert.Equal(Path.Combine(source, "sub", "b.txt"), error.Path);
            Assert.Equal(source, run.FromPath);
            Assert.Equal(target, run.ToPath);
            form.Close();
        }

        #region Helpers

        /// <summary>   Adds the set as "new copy set" does once its dialog is confirmed, and selects it. </summary>
        private static AbsoluteCopySet AddSet(MainForm form, string name, string source, string target)
        {
            return AddSet(form, new AbsoluteCopySet { Name = name, SourcePath = source, TargetPath = target });
        }

        /// <summary>
        /// Follows the steps taken once the dialog is confirmed: register, sort, publish, reload
        /// the sets grid and select the new set, so the window's views follow it.
        /// </summary>
        private static AbsoluteCopySet AddSet(MainForm form, AbsoluteCopySet set)
        {
            CopyScheduler.CopyRegistry.AbsoluteCopySets.Add(set);
            CopyScheduler.CopyRegistry.SortEverything();
            CopyScheduler.PublishStatus();
            CopyWrappersGridView grid = TestEnv.Find<CopyWrappersGridView>(form);
            grid.Reload(false, false);
            grid.SelectCopySet(set);
            return set;
        }

        /// <summary>   Queues a run of the set as the scheduler does and returns its record. </summary>
        private static CopyItem2 RunNow(AbsoluteCopySet set, CopyMode mode, bool predict = false)
        {
            // The plan carries predict, mode and start time. The last run of the set is the one
            // just made.
            set.Plan = new CopyPlan(predict, false, mode, DateTime.Now);
            CopySessions.Enqueue(new[] { set });
            WaitIdle();
            return set.GetRuns().Last();
        }

        private static void ClickCopyNow(MainForm form, CopyMode mode)
        {
            // Searches each top-level menu's items for the copy-now entry, then clicks its submenu
            // item labelled with the mode; DoEvents lets the click's messages run.
            var copyNow = form.MainMenuStrip.Items.OfType<ToolStripMenuItem>().SelectMany(m => m.DropDownItems.OfType<ToolStripMenuItem>())
                .First(i => i.Text == StringTable.MenuCopyNow());
            copyNow.DropDownItems.OfType<ToolStripMenuItem>().First(i => i.Text == CopyModeExtensions.GetCopyModeLabel(mode)).PerformClick();
            Application.DoEvents();
        }

        private static void WaitIdle()
        {
            // Idle means CopySessions reports no active session.
            Until(() => !CopySessions.GetActive().Any());
        }

        private static void Until(Func<bool> done)
        {
            // Polls for at most 20 seconds, pumping messages between 20 ms sleeps so UI-thread
            // work can finish. The final DoEvents processes updates posted just as the condition
            // became true.
            DateTime end = DateTime.Now.AddSeconds(20);
            while (!done())
            {
                Assert.True(DateTime.Now < end, "timed out");
                Application.DoEvents();
                Thread.Sleep(20);
            }
            Application.DoEvents();
        }

        /// <summary>   Writes the file with the folder's path as its text and the given write time. </summary>
        private static void Write(string folder, string file, DateTime writtenUtc)
        {
            string path = Path.Combine(folder, file);
            File.WriteAllText(path, folder);
            // The write time is set after writing, since writing the text updates it.
            File.SetLastWriteTimeUtc(path, writtenUtc);
        }

        private static string Read(string folder, string file)
        {
            string path = Path.Combine(folder, file);
            // Returns null for a missing file, so it never equals an existing file's text.
            return File.Exists(path) ? File.ReadAllText(path) : null;
        }

        #endregion
    }
}
