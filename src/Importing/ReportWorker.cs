/*
 * Writes a project and, optionally, the top-level settings files from the data folder into a new
 * archive at the target path. It then reports item, folder, file, rule, task and settings-file
 * counts. Start stores the inputs and calls Run. WriteReport subscribes to the static ScriptRunner
 * message event for its whole duration and removes the archive when it is cancelled or fails while
 * open.
 */
using System;
using System.IO;
using System.Text;
using b;
using BitCopy;
using FileSearch;
using MessageTexts = AppResources.MessageTexts;

namespace Importing
{
    /// <summary>writes a project and its settings files into an archive and reports the counts</summary>
    internal class ReportWorker : ImportBase
    {
        private Project project;
        private string targetPath;
        private bool includeSettingsFiles;

        internal void Start(Project source, bool includeFiles, string path)
        {
            project = source;
            includeSettingsFiles = includeFiles;
            targetPath = path;
            Run();
        }

        internal override void WriteReport()
        {
            // MessageReceived is static, so the handler is removed at the end; otherwise it would
            // keep this worker subscribed.
            ScriptRunner.MessageReceived += OnScriptMessage;
            ScriptRunner runner = null;
            try
            {
                var content = project.Serialize();
                runner = new ScriptRunner(targetPath, ScriptMode.Create);
                runner.Context = ProjectContext.Current;
                // The same timestamp text is passed for the project entry and for every settings
                // file.
                var timestamp = DateTime.Now.ToString(MessageTexts.ShortDateFormat());
                var bytes = Encoding.UTF8.GetBytes(content);
                runner.AddEntry(timestamp, bytes, MessageTexts.ProjectEntryName(), true);
                var cancelled = false;
                var settingsFileCount = 0;
                if (includeSettingsFiles)
                {
                    foreach (var file in Directory.GetFiles(ProjectContext.GetDataFolder(),
                        MessageTexts.SettingsFilePattern(), SearchOption.TopDirectoryOnly))
                    {
                        // Cancellation is checked before each file, and the flag is kept for
                        // choosing the report below.
                        if (cancelled = IsCancelled())
                            break;
                        runner.AddFile(timestamp, file, false);
                        settingsFileCount++;
                    }
                }

                runner.Close();
                // Clearing runner stops the catch block from closing it a second time or deleting
                // the finished archive.
                runner = null;
                var newLine = Environment.NewLine;
                if (!cancelled)
                {
                    var itemCount = project.Items.Count;
                    var folderCount = project.Folders.Count;
                    var fileCount = 0;
                    // The file count sums the items held in each folder.
                    foreach (ItemFolder folder in project.Folders)
                        fileCount += folder.Items.Count;
                    var ruleCount = project.Rules.Count;
                    var taskCount = project.Tasks.Count;
                    ReportSuccess(string.Concat(new[]
                    {
                        MessageTexts.ReportCreated(), newLine, MessageTexts.Indent(), targetPath, newLine,
                        MessageTexts.ReportContents(), newLine, MessageTexts.Indent(),
                        StringMatcher.FormatCount(MessageTexts.ItemCountFormat(), itemCount), MessageTexts.ListSeparator(),
                        StringMatcher.FormatCount(MessageTexts.FolderCountFormat(), folderCount), MessageTexts.ListSeparator(),
                        StringMatcher.FormatCount(MessageTexts.FileCountFormat(), fileCount), MessageTexts.GroupEnd(), newLine,
                        MessageTexts.Indent(),
                        StringMatcher.FormatCount(MessageTexts.RuleCountFormat(), ruleCount), MessageTexts.ListSeparator(),
                        StringMatcher.FormatCount(MessageTexts.TaskCountFormat(), taskCount), MessageTexts.ListSeparator(),
                        StringMatcher.FormatCount(MessageTexts.SettingsFileCountFormat(), settingsFileCount),
                        MessageTexts.ClosingMark()
                    }));
                }
                else
                {
                    ReportError(string.Concat(new[]
                    {
                        MessageTexts.ReportCancelled(), newLine, MessageTexts.Indent(), targetPath, newLine,
                        MessageTexts.ReportDeleted()
                    }));
                    // A cancelled archive is closed first and then deleted.
                    Utilities.TryDeleteFile(targetPath, true);
                }
            }
            catch (Exception ex)
            {
                if (runner != null)
                {
                    // A close failure is ignored so that the partial archive is still deleted and
                    // the error reported.
                    try { runner.Close(); } catch (Exception) { }
                    Utilities.TryDeleteFile(targetPath, true);
                }
                ReportError(string.Concat(MessageTexts.ReportFailedStart(), targetPath, MessageTexts.ErrorSeparator(), ex.Message));
            }

            ScriptRunner.MessageReceived -= OnScriptMessage;
        }

        private void OnScriptMessage(object sender, ScriptMessageArgs e)
        {
            ReportError(e.Text);
        }

        public ReportWorker()
        {
            targetPath = string.Empty;
            // Start always overwrites this default.
            includeSettingsFiles = true;
        }
    }
}
