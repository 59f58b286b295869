/*
 * Drives the main window's menu commands through TestEnv and checks their effect on
 * CopyScheduler's registry, on its config file, and on what a restart reads back. Each test points
 * the program at a fresh data root, starts it, then queues an OnDialog or OnMessageBox handler
 * before the Click that opens the window. That handler runs from a timer inside the modal loop, so
 * it must already be waiting when the click blocks. NewSet and NewGroup create items through the
 * same dialogs a user fills in, then return what the registry finds by that name, or null when the
 * dialog refused it. CopyRegistry and Config are static and shared by every test in the process.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BitCopy;
using Localization;
using Support;
using Xunit;

namespace App.Tests
{
    /// <summary>
    /// The main window's commands, each clicked in its menu, behind the licence check.
    /// </summary>
    public class CommandTests : IDisposable
    {
        /// <summary>   A failed test leaves its window open: closed here, so the next test starts clean. </summary>
        public void Dispose()
        {
            // The null-conditional skips the close when no main window is set.
            MainForm.Instance?.Close();
        }

        [Fact]
        public void NewCopySetIsInTheRegistryAndTheConfigFileAndAfterARestart()
        {
            TestEnv.NewDataRoot();
            string source = TestEnv.NewFolder("a.txt"), target = TestEnv.NewFolder();
            // Start must come after NewDataRoot, so the program reads and writes only the new,
            // empty folder.
            MainForm form = TestEnv.Start();

            AbsoluteCopySet made = NewSet(form, "Photos", source, target);

            Assert.NotNull(made);
            Assert.Equal(source, made.FullSourcePath);
            Assert.Equal(target, made.FullTargetPath);
            // Besides being registered, the new set is left as the grid's current item.
            Assert.Same(made, Grid(form).GetCurrentItem().GetTarget());
            // The raw file text is searched for the Id, which shows the save reached disk and not
            // only the in-memory registry.
            Assert.Contains(made.Id, ConfigText());

            // Restart builds a new registry from the same folder, so the set read back is a
            // different object: it is compared by Id and paths, not with Assert.Same.
            form = TestEnv.Restart(form);
            AbsoluteCopySet read = CopyScheduler.CopyRegistry.FindCopySetByName("Photos");
            Assert.Equal(made.Id, read.Id);
            Assert.Equal(source, read.FullSourcePath);
            Assert.Equal(target, read.FullTargetPath);
            form.Close();
        }

        [Fact]
        public void ANewSetOrGroupIsRefusedWithoutANameOrWithATakenOne()
        {
            TestEnv.NewDataRoot();
            MainForm form = TestEnv.Start();
            // This set gives the duplicate cases a name to collide with; the group named "Taken"
            // below is also refused, so a group may not reuse a set's name.
            NewSet(form, "Taken", TestEnv.NewFolder("a.txt"), TestEnv.NewFolder());

            // FillAndOk turns each refused OK into Cancel, so the dialog closes, Click returns,
            // and Refusal hands back the message box text.
            Assert.Equal(StringTable.GetString2147(), Refusal(() => NewSet(form, "", TestEnv.NewFolder("b.txt"), TestEnv.NewFolder())));
            Assert.Equal(StringTable.GetString2149(), Refusal(() => NewSet(form, "Taken", TestEnv.NewFolder("c.txt"), TestEnv.NewFolder())));
            Assert.Equal(StringTable.hzd(), Refusal(() => NewGroup(form, "")));
            Assert.Equal(StringTable.hzf(), Refusal(() => NewGroup(form, "Taken")));
            // These counts show that none of the four refused attempts added a set or a group.
            Assert.Single(CopyScheduler.CopyRegistry.AbsoluteCopySets);
            Assert.Empty(CopyScheduler.CopyRegistry.CopyGroups);
            form.Close();
        }

        [Fact]
        public void EditChangesTheSetAndCancelLeavesItAsItWas()
        {
            TestEnv.NewDataRoot();
            string source = TestEnv.NewFolder("a.txt"), target = TestEnv.NewFolder(), otherTarget = TestEnv.NewFolder();
            MainForm form = TestEnv.Start();
            AbsoluteCopySet set = NewSet(form, "Docs", source, target);

            // The dialog is cancelled after typing a new name, so the set must keep "Docs".
            TestEnv.OnDialog<EditCopySetDialog>(dialog =>
            {
                TestEnv.Field<TextBox>(dialog, "nameTextBox").Text = "Other";
                dialog.DialogResult = DialogResult.Cancel;
            });
            TestEnv.Click(form, StringTable.MenuEdit());
            Assert.Equal("Docs", set.Name);
            // The set's lock must be released on cancel as well as on OK.
            Assert.False(set.Lock.IsBusy());

            // Passing null for the source leaves that field as the dialog filled it, so only the
            // name and the target change.
            TestEnv.OnDialog<EditCopySetDialog>(dialog => FillAndOk(dialog, "Letters", null, otherTarget));
            TestEnv.Click(form, StringTable.MenuEdit());
            // The same object is found under its new name: the edit renames the set rather than
            // replacing it.
            Assert.Same(set, CopyScheduler.CopyRegistry.FindCopySetByName("Letters"));
            Assert.Null(CopyScheduler.CopyRegistry.FindCopySetByName("Docs"));
            Assert.Equal(otherTarget, set.FullTargetPath);
            Assert.False(set.Lock.IsBusy());

            form = TestEnv.Restart(form);
            Assert.Equal(otherTarget, CopyScheduler.CopyRegistry.FindCopySetByName("Letters").FullTargetPath);
            form.Close();
        }

        [Fact]
        public void DeleteAsksWhenTheSettingsSaySoAndRemovesTheSetWithItsLinksOrTheGroup()
        {
            TestEnv.NewDataRoot();
            MainForm form = TestEnv.Start();
            AbsoluteCopySet keep = NewSet(form, "Keep", TestEnv.NewFolder("a.txt"), TestEnv.NewFolder());
            AbsoluteCopySet gone = NewSet(form, "Gone", TestEnv.NewFolder("b.txt"), TestEnv.NewFolder());
            CopyGroup group = NewGroup(form, "Both", keep, gone);
            // Start turns AskToRemove off, so it is turned back on here to make Delete ask first.
            CopyScheduler.Config.AskToRemove = true;

            Grid(form).SelectCopySet(gone);
            // Answering No must leave the set in the registry.
            TestEnv.OnMessageBox(DialogResult.No);
            TestEnv.Click(form, StringTable.MenuDelete());
            Assert.Contains(gone, CopyScheduler.CopyRegistry.AbsoluteCopySets);

            TestEnv.OnMessageBox(DialogResult.Yes);
            TestEnv.Click(form, StringTable.MenuDelete());
            Assert.Equal(new[] { keep }, CopyScheduler.CopyRegistry.AbsoluteCopySets);
            // Deleting the set also drops the group's link to it, so only the link to keep
            // remains.
            Assert.Equal(new[] { keep.Id }, group.Links.Select(link => link.CopySetId));
            Assert.DoesNotContain(gone.Id, ConfigText());
            Assert.Contains(keep.Id, ConfigText());

            // A group is selected with SelectEntry, whereas a set uses SelectCopySet.
            Grid(form).SelectEntry(group);
            TestEnv.OnMessageBox(DialogResult.Yes);
            TestEnv.Click(form, StringTable.MenuDelete());
            Assert.Empty(CopyScheduler.CopyRegistry.CopyGroups);
            Assert.DoesNotContain(group.Id, ConfigText());
            form.Close();
        }

        [Fact]
        public void DisableAllAndEnableAllSetEveryEnabledAndTheStateOutlivesARestart()
        {
            TestEnv.NewDataRoot();
            MainForm form = TestEnv.Start();
            AbsoluteCopySet one = NewSet(form, "One", TestEnv.NewFolder("a.txt"), TestEnv.NewFolder());
            NewSet(form, "Two", TestEnv.NewFolder("b.txt"), TestEnv.NewFolder());
            NewGroup(form, "Group", one);

            TestEnv.Click(form, StringTable.MenuDisableAll());
            form = TestEnv.Restart(form);
            // There are four flags, in EnabledFlags order: sets One and Two, the group, then its
            // one link. The restart shows the state was saved.
            Assert.Equal(new[] { false, false, false, false }, EnabledFlags());

            TestEnv.Click(form, StringTable.MenuEnableAll());
            form = TestEnv.Restart(form);
            Assert.Equal(new[] { true, true, true, true }, EnabledFlags());
            form.Close();
        }

        [Fact]
        public void CollapseAllHidesTheRowsUnderSetsAndGroupsAndExpandAllShowsThem()
        {
            TestEnv.NewDataRoot();
            // The file lies in a subfolder "sub", so the edit below can add a relative child for
            // that path.
            string source = TestEnv.NewFolder("sub/a.txt");
            MainForm form = TestEnv.Start();
            AbsoluteCopySet set = NewSet(form, "Tree", source, TestEnv.NewFolder());
            // Only the relative path "sub" is given; the grid's EditCopySet is called directly and
            // must report true.
            TestEnv.OnDialog<EditCopySetDialog>(dialog => FillAndOk(dialog, null, "sub", null));
            Assert.True(Grid(form).EditCopySet());
            RelativeCopySet child = Assert.Single(set.Children);
            CopyGroup group = NewGroup(form, "Group", set);

            TestEnv.Click(form, StringTable.MenuCollapseAll());
            // Collapsing hides the rows under a set and under a group, while the top-level rows
            // stay visible.
            Assert.False(Row(form, child).Visible);
            Assert.False(Row(form, group.Links[0]).Visible);
            Assert.True(Row(form, set).Visible && Row(form, group).Visible);

            TestEnv.Click(form, StringTable.MenuExpandAll());
            Assert.True(Row(form, child).Visible && Row(form, group.Links[0]).Visible);
            form.Close();
        }

        [Fact]
        public void NewGroupWithALinkIsSavedAndEditingItRenamesIt()
        {
            TestEnv.NewDataRoot();
            MainForm form = TestEnv.Start();
            AbsoluteCopySet set = NewSet(form, "Music", TestEnv.NewFolder("m.txt"), TestEnv.NewFolder());

            CopyGroup group = NewGroup(form, "Weekly", set);
            CopySetLink link = Assert.Single(group.Links);
            Assert.Equal(set.Id, link.CopySetId);
            Assert.True(link.IsReady()); // at once, not after a restart
            Assert.Same(group, Grid(form).GetCurrentItem().GetTarget());
            Assert.Contains(group.Id, ConfigText());

            TestEnv.OnDialog<EditCopyGroupDialog>(dialog =>
            {
                TestEnv.Field<TextBox>(dialog, "nameTextBox").Text = "Daily";
                TestEnv.PressOk(dialog);
            });
            TestEnv.Click(form, StringTable.MenuEdit());
            Assert.Equal("Daily", group.Name);

            form = TestEnv.Restart(form);
            CopyGroup read = CopyScheduler.CopyRegistry.FindGroupByName("Daily");
            Assert.Equal(group.Id, read.Id);
            // The link is read back after the restart and still points to the set's Id.
            Assert.Equal(set.Id, Assert.Single(read.Links).CopySetId);
            form.Close();
        }

        [Fact]
        public void TheActivityLogAndTheJournalOpenOnceFollowTheLogAndCloseWithTheWindow()
        {
            TestEnv.NewDataRoot();
            MainForm form = TestEnv.Start();

            // A second click must bring back the same view instead of opening another one.
            TestEnv.Click(form, StringTable.MenuActivityLog());
            HistoryLogView log = HistoryLogView.Instance;
            Assert.True(log.Visible);
            TestEnv.Click(form, StringTable.MenuActivityLog());
            Assert.Same(log, HistoryLogView.Instance);
            string line = "line " + Guid.NewGuid();
            CopyScheduler.WriteLog(line);
            // Pending messages are processed before the view's text is read.
            Application.DoEvents();
            Assert.Contains(line, TestEnv.Find<TextBoxEx>(log).Text);
            TestEnv.Field<Button>(log, "btnClear").PerformClick();
            Assert.Equal("", TestEnv.Find<TextBoxEx>(log).Text);

            TestEnv.Click(form, StringTable.MenuJournal());
            CopyJournalView journal = CopyJournalView.Current;
            Assert.True(journal.Visible);
            TestEnv.Click(form, StringTable.MenuJournal());
            Assert.Same(journal, CopyJournalView.Current);
            log.Location = new System.Drawing.Point(123, 45); // the user moves the log window

            // Closing the main window must dispose both views and clear their static references,
            // and it saves the moved log position.
            form.Close();
            Assert.True(log.IsDisposed && journal.IsDisposed);
            Assert.Null(HistoryLogView.Instance);
            Assert.Null(CopyJournalView.Current);
            // A Start without NewDataRoot reads the same folder, where the saved geometry is
            // found.
            form = TestEnv.Start();
            Assert.Equal(new System.Drawing.Point(123, 45), CopyScheduler.Config.HistoryLogGeometry.Location);
            form.Close();
        }

        [Fact]
        public void TheStorageCredentialExportImportAndRestoreDialogsOpenAndClose()
        {
            TestEnv.NewDataRoot();
            MainForm form = TestEnv.Start();
            // Each command must open a visible window of the given type; Opens closes it again so
            // the next command can run.
            Assert.True(Opens<ManageDrivesDialog>(form, StringTable.MenuManageDrives()));
            Assert.True(Opens<NetworkCredentialsDialog>(form, StringTable.MenuCredentials()));
            Assert.True(Opens<ExportConfigurationDialog>(form, StringTable.MenuExport()));
            Assert.True(Opens<ImportConfigurationDialog>(form, StringTable.MenuImport()));
            Assert.True(Opens<RestoreConfigurationDialog>(form, StringTable.MenuRestore()));
            form.Close();
        }

        #region Helpers

        /// <summary>   Makes a copy set with "new copy set": types name and folders, presses OK. </summary>
        private static AbsoluteCopySet NewSet(MainForm form, string name, string source, string target)
        {
            // The handler is queued before the click because the modal dialog blocks Click until
            // it closes.
            TestEnv.OnDialog<EditCopySetDialog>(dialog => FillAndOk(dialog, name, source, target));
            TestEnv.Click(form, StringTable.MenuNewCopySet());
            // This is null when the dialog refused the input and was cancelled.
            return CopyScheduler.CopyRegistry.FindCopySetByName(name);
        }

        /// <summary>   Types into the dialog as a user does; a refused OK cancels the dialog. </summary>
        private static void FillAndOk(EditCopySetDialog dialog, string name, string source, string target)
        {
            // A null argument leaves that field untouched, which lets an edit change only some
            // fields.
            if (name != null)
                TestEnv.Field<TextBox>(dialog, "nameTextBox").Text = name;
            if (source != null)
                FolderBox(dialog, StringTable.GetString497()).Text = source;
            if (target != null)
                FolderBox(dialog, StringTable.GetString898()).Text = target;
            TestEnv.PressOk(dialog);
            // After a failed check the DialogResult is not OK and the dialog would stay open,
            // blocking the test; Cancel closes it.
            if (dialog.DialogResult != DialogResult.OK)
                dialog.DialogResult = DialogResult.Cancel;
        }

        /// <summary>   Makes a group with "new group", adding links to the sets through its add dialog. </summary>
        private static CopyGroup NewGroup(MainForm form, string name, params AbsoluteCopySet[] sets)
        {
            TestEnv.OnDialog<EditCopyGroupDialog>(dialog =>
            {
                TestEnv.Field<TextBox>(dialog, "nameTextBox").Text = name;
                // This handler is nested because the selection dialog opens from inside the group
                // dialog, when its add button is pressed.
                TestEnv.OnDialog<SelectAbsoluteCopySetDialog>(select =>
                {
                    // Each row's Tag holds its set; the check cell 0 is ticked only for the sets
                    // passed in.
                    foreach (DataGridViewRow row in TestEnv.Find<AbsoluteCopySetsGridView>(select).Rows)
                        row.Cells[0].Value = sets.Contains(row.Tag);
                    TestEnv.PressOk(select);
                });
                // The click opens the selection dialog modally; the nested handler above answers
                // it before this call returns.
                TestEnv.Field<Button>(dialog, "addButton").PerformClick();
                TestEnv.PressOk(dialog);
                if (dialog.DialogResult != DialogResult.OK)
                    dialog.DialogResult = DialogResult.Cancel;
            });
            TestEnv.Click(form, StringTable.MenuNewGroup());
            return CopyScheduler.CopyRegistry.FindGroupByName(name);
        }

        /// <summary>   The message a command shows, answered with OK. </summary>
        private static string Refusal(Action command)
        {
            string shown = null;
            // The handler records the box text and answers OK. shown stays null if no box appears
            // while the command runs.
            TestEnv.OnMessageBox(DialogResult.OK, text => shown = text);
            command();
            return shown;
        }

        /// <summary>   True when the menu command opened a T, which is then closed. </summary>
        private static bool Opens<T>(MainForm form, string command) where T : Form
        {
            bool opened = false;
            TestEnv.OnDialog<T>(dialog =>
            {
                opened = true;
                // Calling Close, rather than setting DialogResult, also ends windows that are not
                // shown modally.
                dialog.Close();
            });
            TestEnv.Click(form, command);
            return opened;
        }

        /// <summary>   The Enabled of every set, group and link of the registry. </summary>
        private static bool[] EnabledFlags()
        {
            CopySetRegistry registry = CopyScheduler.CopyRegistry;
            // The order is every set, then every group, then every group's links, group by group.
            return registry.AbsoluteCopySets.Select(set => set.Enabled)
                .Concat(registry.CopyGroups.Select(group => group.Enabled))
                .Concat(registry.CopyGroups.SelectMany(group => group.Links).Select(link => link.Enabled)).ToArray();
        }

        /// <summary>   The grid row that shows the set, group or link. </summary>
        private static DataGridViewRow Row(MainForm form, object target)
        {
            CopyWrappersGridView grid = Grid(form);
            // The private items list runs parallel to the grid's rows: item i is shown in row i. A
            // target that is not found gives index -1, and the row lookup then throws.
            var items = TestEnv.Field<System.Collections.Generic.List<App.Binding.ReminderNode>>(grid, "items");
            return grid.Rows[items.FindIndex(item => item.GetTarget() == target)];
        }

        private static TextBox FolderBox(Form dialog, string usage)
        {
            // If more than one control has the same usage, the first one found is used.
            return TestEnv.Find<TextBox>(TestEnv.All<FileStorageFolderControl>(dialog).First(c => c.Usage == usage));
        }

        private static CopyWrappersGridView Grid(MainForm form)
        {
            return TestEnv.Find<CopyWrappersGridView>(form);
        }

        private static string ConfigText()
        {
            // ConfigFilePath is a non-public static property, so it is read by reflection. The
            // file is read again on each call, so it shows what is currently on disk.
            var path = (string)typeof(CopyScheduler).GetProperty("ConfigFilePath", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            return File.ReadAllText(path);
        }

        #endregion
    }
}
