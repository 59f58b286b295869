/*
 * Exercises the storage, credential and copy-set windows the way a user would. They are opened
 * from the main window's menu or through MainForm.EditStorage, and each modal dialog is answered
 * by a TestEnv.OnDialog handler registered before the click that opens it. Controls are reached
 * through their private fields, and buttons and menu items by their localized text. Results are
 * checked after a restart, in the registry, in the config file's text or in the files of the
 * export root. Refused input is caught through the message boxes that RefusedOk captures.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using App.Tree;
using BitCopy;
using BitCopy.Items;
using Localization;
using Support;
using Xunit;

namespace App.Tests
{
    /// <summary>
    /// The storage and credential screens and the copy-set dialog's filter editing and testing,
    /// each opened the way the program opens it.
    /// </summary>
    public class ScreenTests
    {
        #region Storages and credentials

        /// <summary>
        /// The edits go through the storages list's edit button into the share dialog. After a
        /// restart the share must come back with the new name, the chosen credential and the other
        /// values set here.
        /// </summary>
        [Fact]
        public void AShareEditedFromTheStoragesScreenIsInTheConfigAfterARestart()
        {
            TestEnv.NewDataRoot();
            MainForm form = TestEnv.Start();
            var share = new ShareItem { FilePath = Unc("server", "share") };
            CopyScheduler.CopyRegistry.AddEntry(share);
            var credential = new CopyGroup2 { Prefix = Unc("server", "share"), UserName = "ann" };
            CopyScheduler.CopyRegistry.AddCredential(credential);

            // The inner handler is registered before Press opens the share dialog, and the outer
            // one before the menu click opens the list.
            TestEnv.OnDialog<ManageDrivesDialog>(drives =>
            {
                TestEnv.OnDialog<EditNetworkShareDialog>(edit =>
                {
                    TestEnv.Field<TextBox>(edit, "specificNameTextBox").Text = "Archive";
                    TestEnv.Field<ResourceCredentialControl>(edit, "credentialControl").SelectedCredential = credential;
                    TestEnv.Field<CheckBox>(edit, "useSpecificOutgoingCredentialsCheckBox").Checked = true;
                    TestEnv.Field<NumericUpDown>(edit, "limitTotalConcurrentThreadsUpDown").Value = 42;
                    TestEnv.PressOk(edit);
                });
                Press(drives, StringTable.EditButtonText());
                TestEnv.PressOk(drives);
            });
            TestEnv.Click(form, StringTable.MenuManageDrives());

            form = TestEnv.Restart(form);
            var read = CopyScheduler.CopyRegistry.Entries.OfType<ShareItem>().Single();
            Assert.Equal("Archive", read.Name);
            Assert.Equal(Unc("server", "share"), read.FilePath);
            Assert.True(read.AutoConnect);
            Assert.Equal(42, read.TimeDifferenceToleranceSeconds);
            // The credential read back after the restart is matched by its prefix.
            Assert.Equal(Unc("server", "share"), read.BrowseCredential.Prefix);
            form.Close();
        }

        [Fact]
        public void AMappedDriveEditedInItsDialogIsInTheConfigAfterARestart()
        {
            TestEnv.NewDataRoot();
            MainForm form = TestEnv.Start();
            var drive = new DriveItem { FilePath = Unc("server", "music"), DriveLetter = 'X' };
            CopyScheduler.CopyRegistry.AddEntry(drive);

            TestEnv.OnDialog<EditMappedDriveDialog>(edit =>
            {
                // A lower-case letter is expected to be stored in upper case.
                TestEnv.Field<TextBox>(edit, "txtDriveLetter").Text = "q";
                TestEnv.Field<CheckBox>(edit, "chkHideDrive").Checked = true;
                TestEnv.PressOk(edit);
            });
            // EditStorage opens the drive's own dialog directly and returns true when the edit is
            // accepted.
            Assert.True(MainForm.EditStorage(form, drive));

            form = TestEnv.Restart(form);
            var read = CopyScheduler.CopyRegistry.Entries.OfType<DriveItem>().Single();
            Assert.Equal('Q', read.DriveLetter);
            Assert.True(read.Hide);
            form.Close();
        }

        [Fact]
        public void ACredentialAddedAndEditedIsInTheConfigAfterARestart()
        {
            TestEnv.NewDataRoot();
            MainForm form = TestEnv.Start();

            // A credential is added through the list's add button and the same entry is then
            // edited. The handler for each edit dialog is set up just before the press that opens
            // it.
            TestEnv.OnDialog<NetworkCredentialsDialog>(list =>
            {
                TestEnv.OnDialog<EditCredentialDialog>(edit =>
                {
                    FillCredential(edit, Unc("server", "share"), "ann", "secret", 5);
                    TestEnv.PressOk(edit);
                });
                Press(list, StringTable.AddButtonText());
                TestEnv.OnDialog<EditCredentialDialog>(edit =>
                {
                    // FillCredential puts the user name in netCredentialAddress, so changing it
                    // here renames the user.
                    TestEnv.Field<TextBox>(edit, "netCredentialAddress").Text = "bob";
                    TestEnv.Field<NumericUpDown>(edit, "nudTimeout").Value = 7;
                    TestEnv.PressOk(edit);
                });
                Press(list, StringTable.EditButtonText());
                TestEnv.PressOk(list);
            });
            TestEnv.Click(form, StringTable.MenuCredentials());

            form = TestEnv.Restart(form);
            CopyGroup2 read = CopyScheduler.CopyRegistry.Credentials.Single();
            Assert.Equal(Unc("server", "share"), read.Prefix);
            Assert.Equal("bob", read.UserName);
            // The password set when the credential was added survives both the edit and the
            // restart.
            Assert.Equal("secret", read.GetPassword());
            Assert.Equal(7, read.Timeout);
            form.Close();
        }

        [Fact]
        public void AStorageIsRemovedOnTheStoragesScreenOnlyWhenNoCopySetUsesIt()
        {
            TestEnv.NewDataRoot();
            MainForm form = TestEnv.Start();
            // A fresh folder registered through OpenEntry becomes the storage that the set uses.
            CopyItem registered = CopyScheduler.CopyRegistry.OpenEntry(TestEnv.NewFolder(), true);
            var user = new AbsoluteCopySet();
            user.SetSourceItem(registered);
            CopyScheduler.CopyRegistry.AbsoluteCopySets.Add(user);
            // Starts true so that the assertion fails if the first dialog never opens.
            bool removableInUse = true;
            TestEnv.OnDialog<ManageDrivesDialog>(drives =>
            {
                removableInUse = TestEnv.Field<Button>(drives, "removeButton").Enabled;
                TestEnv.PressOk(drives);
            });
            TestEnv.Click(form, StringTable.MenuManageDrives());
            // With the set gone, the second visit can remove the storage. Its key must then be
            // absent from the saved config text as well.
            CopyScheduler.CopyRegistry.AbsoluteCopySets.Remove(user);
            TestEnv.OnDialog<ManageDrivesDialog>(drives =>
            {
                Press(drives, StringTable.RemoveButtonText());
                TestEnv.PressOk(drives);
            });
            TestEnv.Click(form, StringTable.MenuManageDrives());

            Assert.False(removableInUse);
            Assert.Empty(CopyScheduler.CopyRegistry.Entries);
            Assert.DoesNotContain(registered.Key(), ConfigText());
            form.Close();
        }

        [Fact]
        public void AStorageEditThatClashesWithAnotherIsRefusedAndChangesNothing()
        {
            TestEnv.NewDataRoot();
            MainForm form = TestEnv.Start();
            var drive = new DriveItem { FilePath = Unc("server", "music"), DriveLetter = 'X' };
            var share = new ShareItem { FilePath = Unc("server", "share"), Name = "Archive" };
            // Two drives and two shares are registered, so each edit below can collide with a
            // sibling.
            foreach (CopyItem item in new CopyItem[] { drive, new DriveItem { FilePath = Unc("server", "films"), DriveLetter = 'Y' },
                share, new ShareItem { FilePath = Unc("server", "other"), Name = "Other" } })
                CopyScheduler.CopyRegistry.AddEntry(item);

            var refusals = new List<string>();
            TestEnv.OnDialog<EditMappedDriveDialog>(edit =>
            {
                // y differs from the other drive's Y only in case, and the share's new name other
                // differs from Other the same way; both edits are expected to be refused.
                TestEnv.Field<TextBox>(edit, "txtDriveLetter").Text = "y";
                RefusedOk(edit, refusals);
            });
            bool driveChanged = MainForm.EditStorage(form, drive);
            TestEnv.OnDialog<EditNetworkShareDialog>(edit =>
            {
                TestEnv.Field<TextBox>(edit, "specificNameTextBox").Text = "other";
                RefusedOk(edit, refusals);
            });
            bool shareChanged = MainForm.EditStorage(form, share);

            Assert.False(driveChanged);
            Assert.False(shareChanged);
            // Each refusal message wraps the text that was typed between two localized pieces.
            Assert.Equal(new[] { StringTable.md58() + "y" + StringTable.md59(),
                StringTable.NetworkShareNameInvalidEditError1() + "other" + StringTable.NetworkShareNameInvalidEditError2() }, refusals);
            // Refused edits leave the items as they were.
            Assert.Equal('X', drive.DriveLetter);
            Assert.Equal("Archive", share.Name);
            form.Close();
        }

        [Fact]
        public void ACredentialWithoutANetworkPathOrWithATakenOneIsRefused()
        {
            TestEnv.NewDataRoot();
            MainForm form = TestEnv.Start();
            CopyScheduler.CopyRegistry.AddCredential(new CopyGroup2 { Prefix = Unc("server", "share"), UserName = "ann" });

            var refusals = new List<string>();
            TestEnv.OnDialog<NetworkCredentialsDialog>(list =>
            {
                TestEnv.OnDialog<EditCredentialDialog>(edit =>
                {
                    // A plain server name is refused first and the dialog stays open. The name is
                    // then changed to one that differs from the existing credential only in case,
                    // and that is refused too.
                    FillCredential(edit, "server", "bob", "pw", 5);
                    RefusedOk(edit, refusals, keepOpen: true);
                    TestEnv.Field<TextBox>(edit, "netCredentialName").Text = Unc("SERVER", "share");
                    RefusedOk(edit, refusals);
                });
                Press(list, StringTable.AddButtonText());
                TestEnv.PressOk(list);
            });
            TestEnv.Click(form, StringTable.MenuCredentials());

            Assert.Equal(new[] { StringTable.jii() + "server" + StringTable.fqr(), StringTable.jij() + Unc("SERVER", "share") + StringTable.GetString150() }, refusals);
            // Neither attempt replaced or added a credential.
            Assert.Equal("ann", CopyScheduler.CopyRegistry.Credentials.Single().UserName);
            form.Close();
        }

        #endregion

        #region Filters

        [Fact]
        public void AFilterTestedOverAFolderReportsExactlyTheMatchingFiles()
        {
            TestEnv.NewDataRoot();
            // c.TXT, in a subfolder, is expected to match, so subfolders are searched and case is
            // ignored.
            string source = TestEnv.NewFolder("a.txt", "b.doc", Path.Combine("sub", "c.TXT"));
            MainForm form = TestEnv.Start();
            string[] matches = null, all = null, flags = null;

            InNewCopySet(form, dialog =>
            {
                FolderBox(dialog, StringTable.GetString497()).Text = source;
                FolderBox(dialog, StringTable.GetString898()).Text = TestEnv.NewFolder();
                UseExpression(dialog, StringTable.GetString2256() + " " + StringTable.ftj() + " \".txt\"");
                TestEnv.Field<CheckBox>(dialog, "includeSubdirectoriesCheckBox").Checked = true;
                TestEnv.Field<Button>(dialog, "showTestPanelButton").PerformClick();
                matches = RunTest(dialog, StringTable.GetString2162());
                // Unchecking the matches-only box lists every file. The column under GetString2164
                // holds each row's flag as the text of a bool.
                TestEnv.Field<CheckBox>(dialog, "showMatchesOnlyCheckBox").Checked = false;
                all = RunTest(dialog, StringTable.GetString2162());
                flags = Column(dialog, StringTable.GetString2164());
            });

            Assert.Equal(new[] { "a.txt", "c.TXT" }, matches.OrderBy(n => n));
            Assert.Equal(new[] { "a.txt", "b.doc", "c.TXT" }, all.OrderBy(n => n));
            // The flags are compared in the listing's row order, with True for every file but
            // b.doc.
            Assert.Equal(all.Select(n => (n != "b.doc").ToString()), flags);
            form.Close();
        }

        /// <summary>
        /// The expression is saved through the filter menu into a file named text in the export
        /// root. After a restart it is reopened, changed, renamed and deleted.
        /// </summary>
        [Fact]
        public void ASavedFilterOpensAgainTheSameAndIsRenamedAndDeleted()
        {
            TestEnv.NewDataRoot();
            MainForm form = TestEnv.Start();
            string expression = StringTable.GetString2162() + " " + StringTable.hlh() + " \".txt\"";
            string changed = StringTable.GetString2162() + " " + StringTable.hlg() + " \"a\"";
            string root = CopyScheduler.GetExportRoot();
            InNewCopySet(form, dialog =>
            {
                UseExpression(dialog, expression);
                // The file-dialog handler must be armed before the command that opens the dialog.
                OnFileDialog(Path.Combine(root, "text"));
                FilterCommand(dialog, StringTable.GetString2126());
            });
            // The saved filter is expected to be the only file in the export root.
            string saved = Directory.GetFiles(root).Single();

            form = TestEnv.Restart(form);
            string opened = null, renamed = null;
            string[] listed = null;
            InNewCopySet(form, dialog =>
            {
                UseExpression(dialog, string.Empty);
                OnFileDialog(saved);
                FilterCommand(dialog, StringTable.GetString2122());
                opened = TestEnv.Field<TextBox>(dialog, "expressionTextBox").Text;
                TestEnv.Field<TextBox>(dialog, "expressionTextBox").Text = changed;
                // The changed text is written back to the same file, as the content check after
                // the rename shows.
                FilterCommand(dialog, StringTable.GetString2124());

                TestEnv.OnDialog<RenameDialog>(rename =>
                {
                    TestEnv.Field<TextBox>(rename, "tbNewName").Text = "plain";
                    TestEnv.PressOk(rename);
                });
                // The rename keeps the file's content and selects the new name in the combo box.
                FilterCommand(dialog, StringTable.GetString2129());
                renamed = (string)TestEnv.Field<ComboBox>(dialog, "filterComboBox").SelectedItem;
                Assert.Equal(changed, File.ReadAllText(Directory.GetFiles(root).Single()));

                // The confirmation is answered Yes before the delete command asks for it.
                TestEnv.OnMessageBox(DialogResult.Yes);
                FilterCommand(dialog, StringTable.GetString1003());
                listed = TestEnv.Field<ComboBox>(dialog, "filterComboBox").Items.Cast<string>().ToArray();
            });

            Assert.Equal(expression, opened);
            Assert.Equal("plain", renamed);
            Assert.Empty(Directory.GetFiles(root));
            // Neither the new name nor the old one remains listed.
            Assert.DoesNotContain("plain", listed);
            Assert.DoesNotContain("text", listed);
            form.Close();
        }

        [Fact]
        public void AFilterThatCannotBeParsedIsReportedByTheTestAndRefusedByOk()
        {
            TestEnv.NewDataRoot();
            string source = TestEnv.NewFolder("a.txt");
            MainForm form = TestEnv.Start();
            var refusals = new List<string>();
            int rows = -1;

            InNewCopySet(form, dialog =>
            {
                TestEnv.Field<TextBox>(dialog, "nameTextBox").Text = "Photos";
                FolderBox(dialog, StringTable.GetString497()).Text = source;
                FolderBox(dialog, StringTable.GetString898()).Text = TestEnv.NewFolder();
                // The comparison lacks its value, so the expression cannot parse.
                UseExpression(dialog, StringTable.GetString2162() + " " + StringTable.ftj());
                TestEnv.Field<Button>(dialog, "showTestPanelButton").PerformClick();
                // The test run reports the parse failure in a message box and leaves the result
                // grid empty. OK then reports it again and keeps the dialog open.
                TestEnv.OnMessageBox(DialogResult.OK, refusals.Add);
                RunTest(dialog, null);
                rows = TestEnv.Field<FilterExpressionGridView>(dialog, "expressionGridView").RowCount;
                RefusedOk(dialog, refusals, keepOpen: true);
            });

            Assert.Equal(2, refusals.Count);
            // Both messages begin with the same localized prefix.
            Assert.All(refusals, text => Assert.StartsWith(StringTable.GetString2152(), text));
            Assert.Equal(0, rows);
            // No set was saved, because OK was refused and the dialog was then cancelled.
            Assert.Null(CopyScheduler.CopyRegistry.FindCopySetByName("Photos"));
            form.Close();
        }

        [Fact]
        public void AFilterRenamedToTheNameOfAnotherIsRefused()
        {
            TestEnv.NewDataRoot();
            MainForm form = TestEnv.Start();
            string root = CopyScheduler.GetExportRoot();
            foreach (string name in new[] { "one", "two" })
                File.WriteAllText(Path.Combine(root, name + StringTable.GetString2097()), name);
            var refusals = new List<string>();

            InNewCopySet(form, dialog =>
            {
                UseExpression(dialog, string.Empty);
                TestEnv.Field<ComboBox>(dialog, "filterComboBox").SelectedItem = "one";
                TestEnv.OnDialog<RenameDialog>(rename =>
                {
                    // TWO differs from the existing two only in case and is expected to be
                    // refused.
                    TestEnv.Field<TextBox>(rename, "tbNewName").Text = "TWO";
                    TestEnv.OnMessageBox(DialogResult.OK, refusals.Add);
                    TestEnv.PressOk(rename);
                });
                FilterCommand(dialog, StringTable.GetString2129());
            });

            Assert.Equal(new[] { StringTable.GetString2117() + "TWO" + StringTable.GetString2118() }, refusals);
            // Both files keep their contents, so nothing was renamed or overwritten.
            Assert.Equal(new[] { "one", "two" }, Directory.GetFiles(root).Select(File.ReadAllText).OrderBy(t => t));
            form.Close();
        }

        #endregion

        #region Helpers

        /// <summary>   Runs act in the dialog of "new copy set", then cancels it. </summary>
        private static void InNewCopySet(MainForm form, Action<EditCopySetDialog> act)
        {
            TestEnv.OnDialog<EditCopySetDialog>(dialog =>
            {
                act(dialog);
                // Setting DialogResult closes the modal dialog as Cancel, so no copy set is added;
                // filter files saved in the meantime stay.
                dialog.DialogResult = DialogResult.Cancel;
            });
            // The handler is registered first because the menu click opens the dialog modally and
            // returns only after it closes.
            TestEnv.Click(form, StringTable.MenuNewCopySet());
        }

        private static void UseExpression(EditCopySetDialog dialog, string expression)
        {
            TestEnv.Field<RadioButton>(dialog, "expressionRadioButton").Checked = true;
            TestEnv.Field<TextBox>(dialog, "expressionTextBox").Text = expression;
        }

        /// <summary>   Clicks the command of the dialog's filter menu. </summary>
        private static void FilterCommand(EditCopySetDialog dialog, string text)
        {
            // The menu lives in a private field of the MenuButtonControl, which is itself a
            // private field of the dialog.
            var menu = TestEnv.Field<ContextMenuStrip>(TestEnv.Field<MenuButtonControl>(dialog, "filterMenuButton"), "menu");
            menu.Items.OfType<ToolStripMenuItem>().First(i => i.Text == text).PerformClick();
            Application.DoEvents();
        }

        /// <summary>   Answers the next file dialog (Mono's own window) with the path. </summary>
        private static void OnFileDialog(string path)
        {
            // Polls every 200 ms for a visible window whose type is named DialogForm. The timer
            // stops and is disposed at the first hit, so it answers only one dialog.
            var timer = new Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                Form window = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "DialogForm" && f.Visible);
                if (window == null)
                    return;
                timer.Stop();
                timer.Dispose();
                // The owning FileDialog is found among the window's private fields, and its name
                // box and open-save button are driven as a user would drive them.
                FileDialog owner = window.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance)
                    .Select(f => f.GetValue(window)).OfType<FileDialog>().First();
                TestEnv.Field<ComboBox>(owner, "fileNameComboBox").Text = path;
                TestEnv.Field<Button>(owner, "openSaveButton").PerformClick();
            };
            timer.Start();
        }

        /// <summary>   A network path of this machine's form (\\server\share on Windows). </summary>
        private static string Unc(params string[] parts)
        {
            // With a backslash separator this gives \\server\share; with a slash it gives
            // //server/share.
            string sep = Path.DirectorySeparatorChar.ToString();
            return sep + sep + string.Join(sep, parts);
        }

        /// <summary>
        /// Presses OK expecting a refusal: the message is kept, the dialog must stay open; then it
        /// is cancelled unless keepOpen.
        /// </summary>
        private static void RefusedOk(Form dialog, List<string> messages, bool keepOpen = false)
        {
            // The message-box handler is armed before OK, since the refusal appears while the
            // press is handled.
            TestEnv.OnMessageBox(DialogResult.OK, messages.Add);
            TestEnv.PressOk(dialog);
            // DialogResult None after OK shows that the dialog refused to close.
            Assert.Equal(DialogResult.None, dialog.DialogResult);
            if (!keepOpen)
                dialog.DialogResult = DialogResult.Cancel;
        }

        private static void FillCredential(EditCredentialDialog edit, string name, string user, string password, int timeout)
        {
            TestEnv.Field<TextBox>(edit, "netCredentialName").Text = name;
            TestEnv.Field<TextBox>(edit, "netCredentialAddress").Text = user;
            TestEnv.Field<TextBox>(edit, "netCredentialPassword").Text = password;
            TestEnv.Field<NumericUpDown>(edit, "nudTimeout").Value = timeout;
        }

        /// <summary>   Presses the test button and waits for the test to end; the names it shows. </summary>
        private static string[] RunTest(EditCopySetDialog dialog, string nameColumn)
        {
            var tester = TestEnv.Field<FilterTester>(dialog, "tester");
            TestEnv.Field<Button>(dialog, "testButton").PerformClick();
            var clock = Stopwatch.StartNew();
            // Waits up to ten seconds for the tester to finish, pumping messages so UI updates
            // run.
            while (tester.IsRunning() && clock.ElapsedMilliseconds < 10000)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
            Application.DoEvents();
            // A null column name skips reading the grid, for callers that only need the test to
            // end.
            return nameColumn == null ? null : Column(dialog, nameColumn);
        }

        private static string[] Column(EditCopySetDialog dialog, string header)
        {
            var grid = TestEnv.Field<FilterExpressionGridView>(dialog, "expressionGridView");
            // Single demands exactly one column with this header, and every cell is read as a
            // string.
            int column = grid.Columns.Cast<DataGridViewColumn>().Single(c => c.HeaderText == header).Index;
            return grid.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[column].Value).ToArray();
        }

        private static string ConfigText()
        {
            // The config path is a non-public static property of CopyScheduler, read through
            // reflection.
            var path = (string)typeof(CopyScheduler).GetProperty("ConfigFilePath", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            return File.ReadAllText(path);
        }

        private static TextBox FolderBox(Form dialog, string usage)
        {
            // Picks the folder control by its Usage text, then takes its first text box.
            return TestEnv.Find<TextBox>(TestEnv.All<FileStorageFolderControl>(dialog).First(c => c.Usage == usage));
        }

        private static void Press(Form dialog, string text)
        {
            TestEnv.All<Button>(dialog).First(b => b.Text == text).PerformClick();
        }

        #endregion
    }
}
