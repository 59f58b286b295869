/*
 * Writes a registry to an archive file as a background task: BeginExport stores the registry, the
 * flag and the path, then calls Start. Run serializes the registry with BuildSummary into one
 * UTF-8 entry, adds the files from the top level of the export folder when the flag is set, and
 * reports counts. When cancelled, the archive is closed and then deleted. On any exception, the
 * archive is closed if it was created, and the error is reported.
 */
using System;
using System.IO;
using System.Text;
using App.Binding;
using Localization;
using Support;

#region Using Directives

#endregion Using Directives

namespace App.Tree
{
    internal partial class ReportExporter : TaskBase
    {
        public ReportExporter() : base()
        {
            exportPath = string.Empty;
            includeExports = true;
        }

        #region Internal Methods

        /// <summary>
        /// The export flag says whether the files of the export folder go into the archive too.
        /// </summary>
        internal void BeginExport(CopySetRegistry registry, bool export, string filePath)
        {
            exportedRegistry = registry;
            includeExports = export;
            exportPath = filePath;
            Start();
        }

        #endregion Internal Methods

        #region Protected Fields

        #endregion Protected Fields

        #region Protected Methods

        #region Override Methods

        internal override void Run()
        {
            ArchiveStore.AddNotified(new EventHandler<ArchiveStore.ArchiveEventArgs>(OnArchiveNotified));

            ArchiveStore archive = null;
            try
            {
                string serializedData = exportedRegistry.BuildSummary();
                archive = new ArchiveStore(exportPath, ArchiveStore.OpenMode.Create);
                archive.basePath = CopyScheduler.DataRoot;
                // One timestamp string is computed once and passed for the configuration entry and
                // for every export file.
                string timestampString = DateTime.Now.ToString(StringTable.GetString159());
                byte[] serializedBufferData = Encoding.UTF8.GetBytes(serializedData);
                archive.AddBytes(timestampString, serializedBufferData, StringTable.ImportConfigEntryName(), true);
                bool cancel = false;
                int numExports = 0;
                if (includeExports == true)
                {
                    // Only files directly in the export root whose names end with the export
                    // extension are taken; subfolders are skipped.
                    foreach (string currentPath in Directory.GetFiles(CopyScheduler.GetExportRoot(), "*" + StringTable.GetString2097(), SearchOption.TopDirectoryOnly))
                    {
                        // Cancellation is checked before each file, so numExports counts exactly
                        // the files added, and cancel records that the loop stopped early.
                        if (cancel = IsCancelled()) { break; }
                        archive.AddFile(timestampString, currentPath, false);
                        ++numExports;
                    }
                }
                // The archive is closed before reporting, in both the success and the cancel path.
                archive.Close();
                string newLine = Environment.NewLine;

                if (cancel == false)
                {
                    // These counts describe the registry that was passed in, while numExports
                    // counts the files actually added.
                    int numCopySets = exportedRegistry.AbsoluteCopySets.Count;
                    int numGroups = exportedRegistry.CopyGroups.Count;
                    int numLinks = 0;
                    foreach (CopyGroup group in exportedRegistry.CopyGroups)
                    {
                        numLinks += group.Links.Count;
                    }
                    int numCredentials = exportedRegistry.Credentials.Count;
                    int numEntries = exportedRegistry.Entries.Count;

                    ReportSuccess(StringTable.jbo() + newLine
                        + StringTable.gqu() + exportPath + newLine
                        + StringTable.jbp() + newLine
                        + StringTable.gqu() + TextHelper.FormatCount(StringTable.ggv() , numCopySets) + StringTable.GetString33()
                            + TextHelper.FormatCount(StringTable.ggx() , numGroups) + StringTable.GetString33()
                            + TextHelper.FormatCount(StringTable.ggy() , numLinks) + StringTable.gjc() + newLine
                        + StringTable.gqu() + TextHelper.FormatCount(StringTable.jbq() , numCredentials) + StringTable.GetString33()
                            + TextHelper.FormatCount(StringTable.jbr() , numEntries) + StringTable.GetString33()
                            + TextHelper.FormatCount(StringTable.jbs() , numExports) + StringTable.GetString158());
                }
                else
                {
                    ReportError(StringTable.jbt() + newLine + StringTable.gqu() + exportPath + newLine + StringTable.jbu());
                    // A cancelled export has an incomplete archive, so that file is deleted after
                    // the error is reported.
                    BitCopy.Utilities.DeleteFile(exportPath, true);
                }

            }
            catch (Exception error)
            {
                // archive is null if the failure came before or during its creation. Errors from
                // Close are swallowed, so the original exception is the one reported.
                try { archive?.Close(); } catch (Exception) { }
                ReportError(StringTable.jbv() + exportPath + StringTable.hny() + error.Message);
            }

            ArchiveStore.RemoveNotified(new EventHandler<ArchiveStore.ArchiveEventArgs>(OnArchiveNotified));
        }

        /// <summary>
        /// Turns each ArchiveStore message raised during the export into a reported error.
        /// </summary>
        private void OnArchiveNotified(object sender , ArchiveStore.ArchiveEventArgs args)
        {
            ReportError(args.Message);
        }

        #endregion Override Methods

        #endregion Protected Methods
    }
}
