/*
 * Scans one folder, with its subfolders when requested, and wraps each file in a FileSearchItem
 * that is marked when the filter matches. ItemFound is raised for every file or only for matches.
 * Start stores the settings and resets both counters before calling Run. Execute reports the
 * start, a summary, or any failure through ReportProgress instead of throwing.
 */
using System;
using System.IO;
using System.Threading;
using b;
using BitCopy;
using FileSearch;
using MessageTexts = AppResources.MessageTexts;

namespace Importing
{
    /// <summary>scans a folder for files and raises an event for each file found</summary>
    internal class FileScanWorker : ImportBase
    {
        private string folderPath;
        private bool includeSubfolders;
        private SearchFilter filter;
        private bool matchesOnly;
        private int scannedCount;
        private int matchCount;

        internal event EventHandler<SearchItemEventArgs> ItemFound;

        /// <summary>
        /// Counts scanned files normally, or only matches when matchesOnly is set. Because the test
        /// is more than 1000, the loop stops after the 1001st file is counted.
        /// </summary>
        private bool LimitReached
        {
            get
            {
                if (!matchesOnly)
                    return scannedCount > 1000;
                return matchCount > 1000;
            }
        }

        private void OnItemFound(SearchItemEventArgs e)
        {
            ItemFound?.Invoke(this, e);
        }

        private void OnItemFound(FileSearchItem item)
        {
            OnItemFound(new SearchItemEventArgs(item));
        }

        internal void Start(string path, bool recursive, SearchFilter searchFilter, bool onlyMatches)
        {
            folderPath = path;
            includeSubfolders = recursive;
            filter = searchFilter;
            matchesOnly = onlyMatches;
            scannedCount = matchCount = 0;
            Run();
        }

        internal override void Execute()
        {
            try
            {
                // An inaccessible folder is reported and nothing is enumerated.
                if (Utilities.IsFolderAccessible(folderPath, -1))
                {
                    ReportProgress(MessageTexts.ScanStarted());
                    // Files are enumerated lazily, so the cancel and limit checks take effect
                    // between files.
                    foreach (var path in Directory.EnumerateFiles(folderPath, MessageTexts.AllFilesPattern(),
                        includeSubfolders ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly))
                    {
                        if (IsCancelled() || LimitReached)
                            break;
                        // Pauses for 10 ms when the count is 0, 1000 and so on, which includes the
                        // first file.
                        if (scannedCount % 1000 == 0)
                            Thread.Sleep(10);

                        var item = new FileSearchItem(new FileInfo(path));
                        if (filter.Matches(item))
                            item.Matched = true;
                        scannedCount++;
                        if (item.Matched)
                            matchCount++;
                        if (!matchesOnly || item.Matched)
                            OnItemFound(item);
                    }

                    // The limit note takes precedence when the scan was also cancelled.
                    var note = LimitReached
                        ? MessageTexts.LimitReachedNote()
                        : IsCancelled() ? MessageTexts.CancelledNote() : string.Empty;
                    ReportProgress(string.Format(MessageTexts.ScanSummaryFormat(), note, scannedCount, matchCount));
                }
                else
                {
                    ReportProgress(string.Concat(MessageTexts.FolderNotFoundStart(), folderPath, MessageTexts.FolderNotFoundEnd()));
                }
            }
            catch (BitCopyException bex)
            {
                ReportProgress(string.Concat(MessageTexts.ScanFailedStart(), bex.Description));
            }
            catch (Exception ex)
            {
                // Other exceptions end the scan and are reported, including any raised while
                // enumerating.
                ReportProgress(string.Concat(MessageTexts.ScanErrorStart(), ex.Message));
            }
        }

        public FileScanWorker()
        {
            folderPath = string.Empty;
        }
    }
}
