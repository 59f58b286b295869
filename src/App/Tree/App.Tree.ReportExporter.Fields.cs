using Support;

namespace App.Tree
{
    internal partial class ReportExporter
    {
        /// <summary>
        /// The copy sets, groups, credentials and entries whose summary goes into the archive.
        /// </summary>
        private CopySetRegistry exportedRegistry;

        /// <summary>
        /// The archive file written.
        /// </summary>
        private string exportPath;

        /// <summary>
        /// Whether the files of the export folder are added to the archive too.
        /// </summary>
        private bool includeExports;
    }
}
