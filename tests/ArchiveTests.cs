/*
 * Drives the main window's export, import and restore commands end to end through their dialogs,
 * and compares the configuration before and after each one, often again after a restart. Each test
 * starts from a fresh data root; WithSets seeds sets and a group and saves them, and Describe
 * flattens the registry into sorted lines so two states compare as strings. Each dialog handler is
 * set up with TestEnv.OnDialog before the menu command is clicked. Boxes answers the message boxes
 * and clash dialogs that appear while the code under test sits in modal loops. Export and Import
 * wait on Boxes.Current, so they must run inside a using Boxes block.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using BitCopy;
using Localization;
using Support;
using Xunit;

namespace App.Tests
{
    public class ArchiveTests
    {
        [Fact]
        public void SetsExportedFromTheMainWindowImportIntoAnEmptyConfigurationEqual()
        {
            TestEnv.NewDataRoot();
            MainForm form = WithSets(TestEnv.Start(), "alpha", "beta");
            // Taken after the save and restart, so it describes the configuration as it reads back
            // from disk, which is what the import must reproduce.
            string before = Describe();
            string archive = NewArchivePath();
            string filter = "saved" + StringTable.GetString2097(); // as EditCopySetDialog saves a filter
            File.WriteAllText(Path.Combine(CopyScheduler.GetExportRoot(), filter), "size > 1");

            using (var boxes = new Boxes())
            {
                Export(form, archive);
                // Single() fails if the export showed any box besides the one that starts with
                // this text.
                Assert.StartsWith(StringTable.jbo(), boxes.Texts.Single());
            }
            // A second archive is exported with the saved-filters box unticked, and then read
            // directly with ArchiveStore rather than through the import dialog.
            string bare = NewArchivePath();
            using (new Boxes())
                Export(form, bare, includeExports: false);
            var exported = new App.Binding.ArchiveStore(bare, App.Binding.ArchiveStore.OpenMode.Read);
            Assert.Equal(0, exported.ExtractAll(TestEnv.NewFolder(), "", StringTable.GetString2097())); // the unticked box leaves the saved filters out
            exported.Close();
            form.Close();
            // Lets the window's close messages run before a new data root and window replace it.
            Application.DoEvents();

            TestEnv.NewDataRoot();
            form = TestEnv.Start();
            // The new configuration holds no sets, so the import below meets nothing to clash
            // with, and Conflicts stays empty.
            Assert.Empty(CopyScheduler.CopyRegistry.AbsoluteCopySets);
            using (var boxes = new Boxes())
            {
                Import(form, archive);
                Assert.Empty(boxes.Conflicts);
                Assert.Contains(boxes.Texts, text => text.StartsWith(StringTable.jep()));
            }
            Assert.Equal(before, Describe());
            Assert.Equal("size > 1", File.ReadAllText(Path.Combine(CopyScheduler.GetExportRoot(), filter)));
            // Matching again after the restart shows that the import was saved, not only held in
            // memory.
            form = TestEnv.Restart(form);
            Assert.Equal(before, Describe());
            form.Close();
        }

        [Fact]
        public void AClashTakesThePathOfItsAnswerAndApplyToAllAnswersTheRest()
        {
            TestEnv.NewDataRoot();
            // The first letter of each name picks its answer in Choose below, and the one group
            // links all four sets.
            MainForm form = WithSets(TestEnv.Start(), "a-imported", "b-existing", "c-both", "d-both");
            string archive = NewArchivePath();
            using (new Boxes())
                Export(form, archive);
            // After the export the live sets are renamed and the group loses its last link.
            foreach (AbsoluteCopySet set in CopyScheduler.CopyRegistry.AbsoluteCopySets)
                set.Name += " live";
            // Index 3 is the link to d-both, the fourth set added, so the live group now differs
            // from the archived one.
            CopyScheduler.CopyRegistry.CopyGroups[0].Links.RemoveAt(3);
            form = Save(form);

            using (var boxes = new Boxes())
            {
                // Clashes are told apart by the first letter of the full path: a takes the
                // imported set, b keeps the existing one, the group merges links, and c keeps both
                // with apply-to-all ticked. That tick answers d without a dialog, which is why
                // Conflicts stops at group and has no d entry.
                boxes.Choose = name => name.StartsWith("a") ? ("radioUseImported", false)
                    : name.StartsWith("b") ? ("radioUseExisting", false)
                    : name.StartsWith("group") ? ("radioMergeLinks", false)
                    : ("radioKeepBoth", true);
                Import(form, archive);
                Assert.Equal(new[] { "a-imported", "b-existing", "c-both", "group" }, boxes.Conflicts);
            }
            // Traced: live a is replaced, live b stays, c and d keep both copies, and sorting
            // gives these six names.
            Assert.Equal(new[] { "a-imported", "b-existing live", "c-both", "c-both live", "d-both", "d-both live" },
                CopyScheduler.CopyRegistry.AbsoluteCopySets.Select(s => s.Name).OrderBy(n => n));
            // The merged group keeps one link per set, and d's link comes from the archive, since
            // the live group had lost it.
            Assert.Equal(new[] { "a-imported", "b-existing live", "c-both live", "d-both" },
                CopyScheduler.CopyRegistry.CopyGroups.Single().Links.Select(l => l.CopySet.Name));
            form.Close();
        }

        [Fact]
        public void ARestoredBackupReplacesTheLiveConfigurationWhichIsKeptFirst()
        {
            TestEnv.NewDataRoot();
            MainForm form = WithSets(TestEnv.Start(), "kept");
            string before = Describe();
            // The backup the config file kept of this configuration, as an older one.
            string backup = Directory.GetFiles(CopyScheduler.StagingFolder).Single();
            // Copied out under the same file name; Single() above also requires that the staging
            // folder hold exactly one file at this point.
            string older = Path.Combine(TestEnv.NewFolder(), Path.GetFileName(backup));
            File.Copy(backup, older);
            CopyScheduler.CopyRegistry.AbsoluteCopySets[0].Name = "changed";
            // The rename is saved, so the live configuration differs from the backup that will be
            // restored.
            form = Save(form);

            using (var boxes = new Boxes())
            {
                TestEnv.OnDialog<RestoreConfigurationDialog>(dialog =>
                {
                    TestEnv.Field<TextBox>(dialog, "tbConfigPath").Text = older;
                    TestEnv.Field<Button>(dialog, "btRestore").PerformClick();
                    TestEnv.Field<Button>(dialog, "btOK").PerformClick(); // its question is answered Yes
                });
                TestEnv.Click(form, StringTable.MenuRestore());
                // Only the question raised by btOK should appear.
                Assert.Single(boxes.Texts);
            }
            Assert.Equal(before, Describe());
            // Same checks that the legend holds the restored settings' own color object, not one
            // left over from before the restore.
            Assert.Same(CopyScheduler.Config.RunningColor, TestEnv.Find<ColorLegendControl>(form).legend); // the legends edit the restored settings
            // The replaced configuration, still holding the name "changed", is kept as the single
            // file in the scratch folder.
            Assert.Contains("changed", File.ReadAllText(Directory.GetFiles(CopyScheduler.ScratchFolder).Single()));
            form = TestEnv.Restart(form);
            Assert.Equal(before, Describe());
            form.Close();
        }

        [Fact]
        public void ResetUndoesAnImportThatReplacedASetAndItsGroup()
        {
            TestEnv.NewDataRoot();
            MainForm form = WithSets(TestEnv.Start(), "alpha");
            string archive = NewArchivePath();
            using (new Boxes())
                Export(form, archive);
            CopyScheduler.CopyRegistry.AbsoluteCopySets[0].Name = "changed";
            // Taken after the rename, so it holds the live state that the reset must bring back,
            // not the archive's state.
            string before = Describe();

            using (var boxes = new Boxes())
            {
                // The default Choose takes the imported copy for both clashes. With reset, Import
                // then presses mResetButton after applying.
                Import(form, archive, reset: true);
                Assert.Equal(new[] { "alpha", "group" }, boxes.Conflicts);
            }
            Assert.Equal(before, Describe());
            form = TestEnv.Restart(form);
            Assert.Equal(before, Describe());
            form.Close();
        }

        [Fact]
        public void AFileThatIsNotWhatTheCommandTakesIsRefusedAndChangesNothing()
        {
            TestEnv.NewDataRoot();
            MainForm form = WithSets(TestEnv.Start(), "alpha");
            string before = Describe();
            // plain is a file that is not an archive, and wrongType is a .txt target that the
            // export must refuse.
            string plain = Path.Combine(TestEnv.NewFolder("plain.txt"), "plain.txt");
            string wrongType = Path.Combine(TestEnv.NewFolder(), "config.txt");
            string archive = NewArchivePath();
            using (new Boxes())
                Export(form, archive);

            using (var boxes = new Boxes())
            {
                TestEnv.OnDialog<ExportConfigurationDialog>(dialog =>
                {
                    Press(TestEnv.Field<AllItemsCheckBox>(dialog, "chkWrappersAll"));
                    TestEnv.Field<TextBox>(dialog, "textBoxExportFile").Text = wrongType;
                    TestEnv.Field<Button>(dialog, "btnLoad").PerformClick();
                    dialog.Close();
                });
                TestEnv.Click(form, StringTable.MenuExport());
                Assert.StartsWith(StringTable.WrongExtensionStart(), boxes.Texts.Single());
                // The refusal shows one box and writes no file.
                Assert.False(File.Exists(wrongType));
            }
            using (var boxes = new Boxes())
            {
                string loaded = null;
                int rows = -1;
                TestEnv.OnDialog<ImportConfigurationDialog>(dialog =>
                {
                    TestEnv.Field<TextBox>(dialog, "mSpecifyConfigTextBox").Text = plain;
                    TestEnv.Field<Button>(dialog, "mImportButton").PerformClick();
                    TestEnv.Field<Button>(dialog, "mApplyButton").PerformClick();
                    // A good archive loaded before a wrong file leaves nothing loaded to apply.
                    TestEnv.Field<TextBox>(dialog, "mSpecifyConfigTextBox").Text = archive;
                    TestEnv.Field<Button>(dialog, "mImportButton").PerformClick();
                    TestEnv.Field<TextBox>(dialog, "mSpecifyConfigTextBox").Text = plain;
                    TestEnv.Field<Button>(dialog, "mImportButton").PerformClick();
                    loaded = TestEnv.Field<Label>(dialog, "mImportedPathLabel").Text;
                    rows = TestEnv.Field<DataGridView>(dialog, "mSCWGridView").Rows.Count;
                    dialog.Close();
                });
                // Traced: the wrong file shows the header box [0]; Apply with nothing loaded shows
                // [1]; loading the archive shows no box; the wrong file again shows [2] and clears
                // the loaded path and the grid.
                TestEnv.Click(form, StringTable.MenuImport());
                Assert.StartsWith(StringTable.ZipFileHeader(), boxes.Texts[0]);
                Assert.Equal(StringTable.NoImportLoadedText(), boxes.Texts[1]);
                Assert.StartsWith(StringTable.ZipFileHeader(), boxes.Texts[2]);
                Assert.Equal(string.Empty, loaded);
                Assert.Equal(0, rows);
            }
            using (var boxes = new Boxes())
            {
                bool canConfirm = true;
                TestEnv.OnDialog<RestoreConfigurationDialog>(dialog =>
                {
                    TestEnv.Field<TextBox>(dialog, "tbConfigPath").Text = plain;
                    TestEnv.Field<Button>(dialog, "btRestore").PerformClick();
                    canConfirm = TestEnv.Field<Button>(dialog, "btOK").Enabled;
                    dialog.Close();
                });
                TestEnv.Click(form, StringTable.MenuRestore());
                Assert.EndsWith(StringTable.NotBitCopyR(), boxes.Texts[0]);
                // A disabled btOK means the refused file cannot be confirmed.
                Assert.False(canConfirm);
            }
            // The three refused files left the registry as it was.
            Assert.Equal(before, Describe());
            form.Close();
        }

        [Fact]
        public void EachDialogsBrowseButtonPutsThePickedFileInItsPathBox()
        {
            TestEnv.NewDataRoot();
            MainForm form = TestEnv.Start();
            string picked = Path.Combine(TestEnv.NewFolder("picked.txt"), "picked.txt");
            // Each call names the dialog's browse button, its file dialog field and its path box.
            Assert.Equal(picked, Browse<ExportConfigurationDialog>(form, StringTable.MenuExport(), "btnBrowseLocate", "dialog", "textBoxExportFile", picked));
            Assert.Equal(picked, Browse<ImportConfigurationDialog>(form, StringTable.MenuImport(), "mSelectButton", "mFileDialog", "mSpecifyConfigTextBox", picked));
            Assert.Equal(picked, Browse<RestoreConfigurationDialog>(form, StringTable.MenuRestore(), "btConfigPath", "configFileBrowser", "tbConfigPath", picked));
            form.Close();
        }

        // ---- helpers ----

        /// <summary>
        /// Opens the dialog with the folder of picked in its path box, picks the file by its name
        /// in the file dialog the browse button opens, and hands back what the path box then holds.
        /// </summary>
        private static string Browse<T>(MainForm form, string command, string button, string fileDialog, string pathBox, string picked) where T : Form
        {
            string result = null;
            TestEnv.OnDialog<T>(dialog =>
            {
                var files = TestEnv.Field<FileDialog>(dialog, fileDialog);
                // The browse click blocks in the file dialog's modal loop, so this 200 ms timer
                // acts from inside that loop. It waits until the dialog's own form is visible
                // before it types the name and clicks open.
                var timer = new System.Windows.Forms.Timer { Interval = 200 };
                timer.Tick += (s, e) =>
                {
                    if (!TestEnv.Field<Form>(files, "form").Visible)
                        return;
                    timer.Stop();
                    TestEnv.Field<ComboBox>(files, "fileNameComboBox").Text = Path.GetFileName(picked);
                    TestEnv.Field<Button>(files, "openSaveButton").PerformClick();
                };
                timer.Start();
                try
                {
                    TestEnv.Field<TextBox>(dialog, pathBox).Text = Path.GetDirectoryName(picked);
                    TestEnv.Field<Button>(dialog, button).PerformClick();
                    result = TestEnv.Field<TextBox>(dialog, pathBox).Text;
                }
                finally
                {
                    // The timer is stopped and disposed even if a click throws, so it cannot tick
                    // into later dialogs. Closing the dialog lets the command return.
                    timer.Stop();
                    timer.Dispose();
                    dialog.Close();
                }
            });
            TestEnv.Click(form, command);
            return result;
        }

        /// <summary>
        /// Publishes the registry's state and restarts. Callers must use the returned window in
        /// place of the old one.
        /// </summary>
        private static MainForm Save(MainForm form)
        {
            CopyScheduler.PublishStatus();
            return TestEnv.Restart(form);
        }

        private static string NewArchivePath()
        {
            // A new folder each time, so two archives in one test never share a path.
            return Path.Combine(TestEnv.NewFolder(), "config" + StringTable.GetString158() + StringTable.ConfigFileTypeName());
        }

        /// <summary>   Copy sets over new folders and a group linking them all, saved and read back by a restart. </summary>
        private static MainForm WithSets(MainForm form, params string[] names)
        {
            var group = new CopyGroup { Name = "group" };
            foreach (string name in names)
            {
                // Each set gets its own new source folder (created with "a.txt") and a new target
                // folder.
                var set = new AbsoluteCopySet { Name = name, SourcePath = TestEnv.NewFolder("a.txt"), TargetPath = TestEnv.NewFolder() };
                CopyScheduler.CopyRegistry.AbsoluteCopySets.Add(set);
                group.Links.Add(new CopySetLink(set) { Group = group });
            }
            CopyScheduler.CopyRegistry.CopyGroups.Add(group);
            return Save(form);
        }

        /// <summary>   The live sets (name, id, folders) and groups (name, id, linked sets), one a line. </summary>
        private static string Describe()
        {
            CopySetRegistry registry = CopyScheduler.CopyRegistry;
            // Sorting the whole lines makes equal registries compare equal whatever their list
            // order. Including Id means a set replaced by a new one with the same name still shows
            // as a change.
            return string.Join("\n", registry.AbsoluteCopySets.Select(s => s.Name + "|" + s.Id + "|" + s.GetSourceDirectory() + "|" + s.GetTargetDirectory())
                .Concat(registry.CopyGroups.Select(g => g.Name + "|" + g.Id + "|" + string.Join(",", g.Links.Select(l => l.CopySet.Name + "/" + l.SubPath))))
                .OrderBy(line => line));
        }

        /// <summary>   Clicks a control as the user does (the "all" check boxes act in OnClick). </summary>
        private static void Press(Control control)
        {
            // The protected OnClick is invoked by reflection, because setting Checked would not
            // run the handler that selects every item.
            typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { EventArgs.Empty });
        }

        private static void Pump(Func<bool> until)
        {
            // After 30 seconds the loop gives up without failing, and the assertion that follows
            // catches a timeout. DoEvents lets the worker's completion and the Boxes timer run.
            DateTime end = DateTime.Now.AddSeconds(30);
            while (!until() && DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        /// <summary>   Exports every set and group to the archive through the export dialog, with the saved filters or without. </summary>
        private static void Export(MainForm form, string archive, bool includeExports = true)
        {
            TestEnv.OnDialog<ExportConfigurationDialog>(dialog =>
            {
                Press(TestEnv.Field<AllItemsCheckBox>(dialog, "chkWrappersAll"));
                TestEnv.Field<CheckBox>(dialog, "chkComputers").Checked = includeExports;
                TestEnv.Field<TextBox>(dialog, "textBoxExportFile").Text = archive;
                TestEnv.Field<Button>(dialog, "btnLoad").PerformClick();
                var exporter = TestEnv.Field<App.Tree.ReportExporter>(dialog, "Controller");
                // Waits for the exporter to finish and for its completion box to be recorded.
                // Boxes.Current is null outside a using Boxes block, so the wait would throw
                // there.
                Pump(() => !exporter.IsBusy() && Boxes.Current.Texts.Count > 0);
                dialog.Close();
            });
            TestEnv.Click(form, StringTable.MenuExport());
        }

        /// <summary>   Loads the archive in the import dialog, imports every set and group and closes. </summary>
        private static void Import(MainForm form, string archive, bool reset = false)
        {
            TestEnv.OnDialog<ImportConfigurationDialog>(dialog =>
            {
                TestEnv.Field<TextBox>(dialog, "mSpecifyConfigTextBox").Text = archive;
                TestEnv.Field<Button>(dialog, "mImportButton").PerformClick();
                Press(TestEnv.Field<AllItemsCheckBox>(dialog, "mSCWAllItemsCheckBox"));
                // Counted before Apply. The wait below needs at least shown + 2 texts: Apply's
                // question plus one more box, so with shown = 0 it waits for 2.
                int shown = Boxes.Current.Texts.Count;
                TestEnv.Field<Button>(dialog, "mApplyButton").PerformClick(); // its question is answered Yes
                var importer = TestEnv.Field<App.Tree.CopyImporter>(dialog, "mImporter");
                Pump(() => !importer.IsBusy() && Boxes.Current.Texts.Count > shown + 1);
                if (reset)
                    TestEnv.Field<Button>(dialog, "mResetButton").PerformClick();
                dialog.Close(); // its question is answered Yes
            });
            TestEnv.Click(form, StringTable.MenuImport());
        }

        /// <summary>
        /// While alive, answers every message box with Yes (OK where it has no Yes) and every import clash
        /// (Choose), and keeps what they showed.
        /// </summary>
        private sealed class Boxes : IDisposable
        {
            /// <summary>
            /// Static, so the waits in Export and Import can reach the live instance; Dispose
            /// clears it.
            /// </summary>
            internal static Boxes Current;
            internal readonly List<string> Texts = new List<string>();
            internal readonly List<string> Conflicts = new List<string>();
            /// <summary>
            /// By default every clash takes the imported copy, applied to that clash only.
            /// </summary>
            internal Func<string, (string radio, bool all)> Choose = name => ("radioUseImported", false);
            /// <summary>
            /// A WinForms timer ticks on the UI thread, so it keeps running inside modal loops.
            /// </summary>
            private readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 };

            internal Boxes()
            {
                Current = this;
                timer.Tick += (s, e) =>
                {
                    // The open forms are copied to a list first, because answering a box closes
                    // forms while the loop runs.
                    foreach (Form open in Application.OpenForms.Cast<Form>().Where(f => f.Visible).ToList())
                    {
                        // A box whose DialogResult is already set is answered but not yet closed.
                        // Skipping it keeps the next tick from recording it twice.
                        if (open.GetType().Name == "MessageBoxForm" && open.DialogResult == DialogResult.None)
                        {
                            Texts.Add((string)open.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(open));
                            open.DialogResult = DialogResult.Yes;
                        }
                        else if (open is ImportConflictDialog conflict)
                        {
                            // The full path of the clash is recorded and passed to Choose. The
                            // radio button and apply-to-all box it names are set before OK is
                            // pressed.
                            string name = conflict.Conflict.GetFullPath();
                            Conflicts.Add(name);
                            var (radio, all) = Choose(name);
                            TestEnv.Field<RadioButton>(conflict, radio).Checked = true;
                            TestEnv.Field<CheckBox>(conflict, "boxFutureConflicts").Checked = all;
                            TestEnv.Field<Button>(conflict, "btn_ok").PerformClick();
                        }
                    }
                };
                timer.Start();
            }

            public void Dispose()
            {
                timer.Stop();
                timer.Dispose();
                // Clearing Current makes any later Export or Import outside a using Boxes block
                // throw rather than read a stale instance.
                Current = null;
            }
        }
    }
}
