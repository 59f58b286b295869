/*
 * Checks that the copy model survives its config file and that its lookups decide as expected.
 * Each test starts a fresh data root and builds items, copy sets, groups or a filter in code. It
 * then compares what reads back after a restart or a parse, or what the credential lookup and the
 * filter choose. The helpers build filter text from the StringTable pieces, and Matches applies
 * that text to the top level of a real folder.
 */
using System;
using System.IO;
using System.Linq;
using App.Binding;
using App.Tree;
using BitCopy;
using BitCopy.Items;
using Localization;
using Support;
using Xunit;

namespace App.Tests
{
    /// <summary>
    /// The model and its config file: what the program saves it reads back,
    /// the location lines, the credential lookup and the file filter's rules.
    /// </summary>
    public class ModelTests
    {
        /// <summary>   Every separator and the escape of the config format, and a line break. </summary>
        private const string Odd = "a|b;c=d`e^f%g\r\nh";

        /// <summary>
        /// The status report is taken before and after Restart and must match verbatim; the
        /// assertions after it also check references and resolved paths.
        /// </summary>
        [Fact]
        public void AConfigurationSavedByTheProgramComesBackWholeOnItsNextStart()
        {
            TestEnv.NewDataRoot();
            string root = TestEnv.NewFolder(Path.Combine("docs", "a.txt"), Path.Combine("docs", "b.doc"));
            MainForm form = TestEnv.Start();
            CopySetRegistry registry = CopyScheduler.CopyRegistry;

            // The user name and password carry Odd too, so the escaping of the credential section
            // is covered.
            var credential = new CopyGroup2 { Prefix = root, UserName = "bob" + Odd, Timeout = 7 };
            credential.SetPassword(Odd);
            registry.AddCredential(credential);
            var share = new ShareItem { FilePath = root, Name = Odd, AutoConnect = true, AddedTime = new DateTime(2024, 1, 2, 3, 4, 5), CreationTime = File.GetCreationTime(root) };
            share.BrowseCredential = credential;
            registry.AddEntry(share);

            // The relative source path "docs" is expected to resolve against the share after the
            // reload.
            var set = new AbsoluteCopySet { Name = "Set " + Odd, SourcePath = "docs", TargetPath = "out" + Odd, LastCopyMode = CopySet.CopyMode.CopyAll };
            set.SetSourceItem(share);
            set.SetTargetItem(share);
            set.Filter.Type = FileFilter.FilterType.Expression;
            // Odd sits inside a quoted value, so the expression text itself must survive the
            // config's separators.
            set.Filter.SetExpression(Ext(".txt") + " " + Or() + " " + StringTable.GetString2162() + " " + StringTable.hlf() + " \"" + Odd + "\"");
            set.Reminders.Add(new ScheduledCopyJob(new TimeSpan(9, 30, 0)) { Enabled = true, Frequency = new OneTimeTrigger { OneTimeDate = DateTime.Today.AddDays(3) } });
            set.Children.Add(new RelativeCopySet { Parent = set, SourcePath = "sub" + Odd, TargetPath = "sub", IncludeSubdirectories = false, FilterUsage = CopySet.FileFilterUsage.AndParent });
            registry.AbsoluteCopySets.Add(set);

            var group = new CopyGroup { Name = "Group " + Odd };
            registry.CopyGroups.Add(group);
            group.Links.Add(new CopySetLink(set) { Group = group });
            // Unlike the first link, this one overrides the target path and mode, and has its own
            // target item and weekly reminder.
            var own = new CopySetLink(set) { Group = group, TargetPath = "elsewhere", LastCopyMode = CopySet.CopyMode.SyncTargetWithSource };
            own.SetTargetItem(share);
            own.Reminders.Add(new ScheduledCopyJob(new TimeSpan(18, 0, 0)) { Frequency = new WeeklyTrigger { DaysOfWeek = { DayOfWeek.Monday, DayOfWeek.Friday } } });
            group.Links.Add(own);

            CopyScheduler.PublishStatus();
            string written = CopyScheduler.BuildStatusReport();
            // Restart hands back the new main window, which is the one closed at the end.
            form = TestEnv.Restart(form);

            Assert.Equal(written, CopyScheduler.BuildStatusReport());
            AbsoluteCopySet read = CopyScheduler.CopyRegistry.FindCopySetByName("Set " + Odd);
            Assert.Equal(Path.Combine(root, "docs"), read.GetSourceDirectory());
            Assert.Equal("sub" + Odd, read.Children.Single().SourcePath);
            Assert.Equal(DateTime.Today.AddDays(3), ((OneTimeTrigger)read.Reminders.Single().Frequency).OneTimeDate);
            Assert.True(read.Filter.ShouldICopy(new FileInfo(Path.Combine(root, "docs", "a.txt")), root));
            Assert.False(read.Filter.ShouldICopy(new FileInfo(Path.Combine(root, "docs", "b.doc")), root));
            CopySetLink[] links = CopyScheduler.CopyRegistry.FindGroupByName("Group " + Odd).Links.ToArray();
            // Each reloaded link must hold the very set object found by name, not a separate one.
            Assert.All(links, link => Assert.Same(read, link.CopySet));
            // No SubPath was set on either link, yet 1 and 2 are expected in order after the
            // reload.
            Assert.Equal(new[] { "1", "2" }, links.Select(link => link.SubPath));
            // The relative override resolves against the share, giving root combined with
            // elsewhere.
            Assert.Equal(Path.Combine(root, "elsewhere"), links[1].GetTargetPath());
            form.Close();
        }

        /// <summary>
        /// Each kind is written with ToSpec and parsed back. It must keep its concrete type and
        /// give the same spec again, which covers every field that kind writes.
        /// </summary>
        [Fact]
        public void ALocationLineOfEachKindReadsBackToTheSameLocation()
        {
            TestEnv.NewDataRoot();
            TestEnv.NewProcess();
            // A volume the machine reports supplies the ids for the ChildCopyItem case.
            CopySetRecord volume = CopySetStore.RefreshDrives().First();
            var stamp = new DateTime(2023, 5, 6, 7, 8, 9, DateTimeKind.Local);
            CopyItem[] items =
            {
                new DriveItem { FilePath = @"\\server\share" + Odd, DriveLetter = 'Z', Hide = true, Name = Odd, AddedTime = stamp, EnableTimeCheck = false, TimeDifferenceToleranceSeconds = 25 },
                new ShareItem { FilePath = @"\\server\other" + Odd, Name = Odd, AutoConnect = true, IsNetworkPath = true, PromptWhenMissing = false, PromptToIgnoreTimeDifference = false, CreationTime = stamp },
                new FileItem { VolumeId = 1234567u, VolumeName = "stick" + Odd, MountLetter = 'E', Name = Odd, AddedTime = stamp },
                new ChildCopyItem { SubPath = volume.SubPath, VolumeId = volume.VolumeId, VolumeName = volume.VolumeName, MountLetter = volume.DriveLetter(), IsFile = true, Name = Odd },
            };

            foreach (CopyItem item in items)
            {
                CopyItem read = CopyItem.Parse(item.ToSpec());
                Assert.IsType(item.GetType(), read);
                Assert.Equal(item.ToSpec(), read.ToSpec());
            }
        }

        /// <summary>
        /// Each user name is set to its prefix, so the returned name shows which credential
        /// matched. The prefixes are added out of length order.
        /// </summary>
        [Fact]
        public void TheCredentialOfTheLongestMatchingPrefixIsFound()
        {
            TestEnv.NewDataRoot();
            var registry = new CopySetRegistry();
            foreach (string prefix in new[] { @"\\srv", @"\\srv\share\deep", @"\\srv\share", @"\\other" })
                registry.AddCredential(new CopyGroup2 { Prefix = prefix, UserName = prefix });

            // Both \\srv and \\srv\share match despite the case difference, and the longer one
            // wins; \\srv\share\deep does not match.
            Assert.Equal(@"\\srv\share", registry.FindCredentialFor(@"\\SRV\Share\dir").UserName);
            Assert.Equal(@"\\srv\share\deep", registry.FindCredentialFor(@"\\srv\share\deep\x").UserName);
            Assert.Equal(@"\\srv", registry.FindCredentialFor(@"\\srv\public").UserName);
            Assert.Null(registry.FindCredentialFor(@"\\third\share"));
        }

        /// <summary>
        /// Matches reuses one filter, so IgnoreCase and Type carry over from one assertion to the
        /// next.
        /// </summary>
        [Fact]
        public void TheFilterComparesTextAndNumbersAndJoinsThemAndBeforeOr()
        {
            TestEnv.NewDataRoot();
            // Each file holds its own name, so its size is the name's length.
            string dir = TestEnv.NewFolder("a.txt", "b.TXT", "long name.doc", "c.doc");
            var filter = new FileFilter { Type = FileFilter.FilterType.Expression };
            string small = StringTable.GetString2261() + " " + StringTable.LessThanSymbol() + " 6";
            string large = StringTable.GetString2261() + " " + StringTable.GetString142() + " 6";
            string isLong = StringTable.GetString2162() + " " + StringTable.hlf() + " \"long\"";

            Assert.Equal(new[] { "a.txt", "b.TXT" }, Matches(filter, dir, Ext(".txt")));
            filter.IgnoreCase = false;
            Assert.Equal(new[] { "a.txt" }, Matches(filter, dir, Ext(".txt")));
            filter.IgnoreCase = true;
            // The three five-byte files are under 6; long name.doc, at 13 bytes, is not.
            Assert.Equal(new[] { "a.txt", "b.TXT", "c.doc" }, Matches(filter, dir, small));
            string minus = " " + StringTable.GetString12() + " ";
            // Read left to right, 8 - 2 - 2 is 4, which is below every file's size, so nothing
            // matches; grouping from the right would give 8 and admit the 5-byte files.
            Assert.Empty(Matches(filter, dir, StringTable.GetString2261() + " " + StringTable.LessThanSymbol() + " 8" + minus + "2" + minus + "2"));
            Assert.Equal(new[] { "c.doc" }, Matches(filter, dir, "!(" + Ext(".txt") + ") " + And() + " " + small));
            // And binds tighter than Or: .txt Or (large And isLong) yields both .txt files and
            // long name.doc, while the other grouping would yield long name.doc alone.
            Assert.Equal(new[] { "a.txt", "b.TXT", "long name.doc" }, Matches(filter, dir, Ext(".txt") + " " + Or() + " " + large + " " + And() + " " + isLong));
            // The string overload, given a path that is no file in dir, is expected to pass under
            // this expression.
            Assert.True(filter.ShouldICopy(Path.Combine(dir, "sub"), dir));

            // With Type None no file is expected to pass, though the expression still names .txt.
            filter.Type = FileFilter.FilterType.None;
            Assert.Empty(Matches(filter, dir, Ext(".txt")));
        }

        [Fact]
        public void AnExpressionThatDoesNotParseIsRefusedAndTheFilterKeepsItsOwn()
        {
            TestEnv.NewDataRoot();
            string dir = TestEnv.NewFolder("a.txt", "c.doc");
            var filter = new FileFilter { Type = FileFilter.FilterType.Expression };
            filter.SetExpression(Ext(".txt"));

            // A trailing And, an unclosed parenthesis and a comparison with no value each throw.
            Assert.Throws<GridException>(() => filter.SetExpression(Ext(".txt") + " " + And()));
            Assert.Throws<GridException>(() => filter.SetExpression("(" + Ext(".txt")));
            Assert.Throws<GridException>(() => filter.SetExpression(StringTable.GetString2261() + " " + StringTable.LessThanSymbol()));
            // After the refusals the last accepted expression stays, both as text and in effect.
            Assert.Equal(Ext(".txt"), filter.Expression);
            Assert.Equal(new[] { "a.txt" }, Matches(filter, dir, filter.Expression));
        }

        #region Helpers

        /// <summary>   The condition "extension equals" (column 2256), as the filter is written. </summary>
        private static string Ext(string extension)
        {
            return StringTable.GetString2256() + " " + StringTable.ftj() + " \"" + extension + "\"";
        }

        private static string And()
        {
            // Trimmed so that the single spaces callers place around it are the only separators.
            return StringTable.GetString605().Trim();
        }

        private static string Or()
        {
            return StringTable.GetString606().Trim();
        }

        /// <summary>   The names of the folder's files that the filter copies under this expression. </summary>
        private static string[] Matches(FileFilter filter, string dir, string expression)
        {
            filter.SetExpression(expression);
            // Only files directly in dir are checked, and the ordinal sort gives the expected
            // arrays a fixed order.
            return new DirectoryInfo(dir).GetFiles().Where(file => filter.ShouldICopy(file, dir)).Select(file => file.Name).OrderBy(name => name, StringComparer.Ordinal).ToArray();
        }

        #endregion
    }
}
