using System.Collections.Generic;
using App.Binding;
using Support;

namespace App.Tree
{
    internal partial class CopyImporter
    {
        /// <summary>
        /// Asked for each clash with the imported node and the existing one; returns the choice.
        /// </summary>
        internal delegate ImportConflictState JobStateHandler(ReminderNode imported, ReminderNode existing);

        internal JobStateHandler ConflictHandler;

        /// <summary>
        /// The copy sets, groups, credentials and entries to import.
        /// </summary>
        private CopySetRegistry importedRegistry;

        /// <summary>
        /// The archive the import was read from.
        /// </summary>
        private string importPath;

        /// <summary>
        /// Whether the exported files in the archive are extracted too.
        /// </summary>
        private bool includeExports;

        // The live registry's lists, and the links of each of its groups, as they were before the
        // import; null when there is no import to undo.
        private List<BitCopy.AbsoluteCopySet> savedCopySets;
        private List<CopyGroup> savedGroups;
        private List<CopyItem> savedEntries;
        private List<CopyGroup2> savedCredentials;
        private Dictionary<CopyGroup, List<CopySetLink>> savedLinks;

        /// <summary>
        /// True from the start of an import until it is undone.
        /// </summary>
        internal bool ImportIsSuccessfullyDone
        {
            get { return savedCopySets != null; }
        }

        /// <summary>
        /// Keeps the live registry's lists before the import changes them, then starts it.
        /// </summary>
        internal override void Start()
        {
            CopySetRegistry registry = CopyScheduler.CopyRegistry;
            savedCopySets = ListCloner<BitCopy.AbsoluteCopySet>.Clone(registry.AbsoluteCopySets);
            savedGroups = ListCloner<CopyGroup>.Clone(registry.CopyGroups);
            savedEntries = registry.AllItems();
            savedCredentials = ListCloner<CopyGroup2>.Clone(registry.Credentials);
            savedLinks = new Dictionary<CopyGroup, List<CopySetLink>>();
            foreach (CopyGroup group in registry.CopyGroups)
            {
                savedLinks.Add(group, ListCloner<CopySetLink>.Clone(group.Links));
            }
            base.Start();
        }

        /// <summary>
        /// Undoes the import: puts back the lists kept by Start and binds the links to them again.
        /// </summary>
        internal void RevertImport()
        {
            CopySetRegistry registry = CopyScheduler.CopyRegistry;
            registry.AbsoluteCopySets = savedCopySets;
            registry.CopyGroups = savedGroups;
            registry.Entries = savedEntries;
            registry.Credentials = savedCredentials;
            foreach (KeyValuePair<CopyGroup, List<CopySetLink>> groupLinks in savedLinks)
            {
                groupLinks.Key.Links = groupLinks.Value;
            }
            registry.ResolveReferences();
            savedCopySets = null;
            RaiseImportReverted();
        }
    }
}
