/*
 * Merges an imported registry into the live registry held by CopyScheduler as a background task:
 * BeginImport stores the inputs and calls Start, and Run calls ImportAll, then ExtractExports,
 * then reports a summary or an error. ImportAll merges credentials and items first. An imported
 * item that matches a live one is not added; instead, every reference to it inside the imported
 * copy sets and steps is redirected to the live item. Copy sets and then sequences are merged one
 * at a time, and each name or Id clash is settled by the ConflictHandler callback, by a choice
 * carried forward with ApplyToAll, or by UseImported when no handler is set. Id changes on
 * imported copy sets are pushed into the imported steps through ReplaceLinkSource, and references
 * are resolved once, after all sequences are added.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using App.Binding;
using BitCopy.Items;
using Localization;
using Support;

namespace App.Tree
{
    internal partial class CopyImporter : TaskBase
    {
        /// <summary>
        /// Until BeginImport overwrites them, the path is empty and export extraction is on.
        /// </summary>
        public CopyImporter() : base()
        {
            importPath = string.Empty;
            includeExports = true;
        }

        #region Internal Methods

        /// <summary>
        /// overwriteConflicts only controls whether exported files are extracted in ExtractExports;
        /// name clashes are resolved separately through the ConflictHandler callback.
        /// </summary>
        internal void BeginImport(CopySetRegistry importedLayout , bool overwriteConflicts , string path)
        {
            // The imported layout is not copied: its sets, sequences and steps are rewritten in
            // place, and the same objects are added to the live registry.
            importedRegistry = importedLayout;
            includeExports = overwriteConflicts;
            importPath = path;
            Start();
        }

        #endregion Internal Methods

        #region Private Methods

        /// <summary>
        /// Does work only while CopyScheduler.IsTracing is true, visiting the source and target
        /// item of each copy set and of each step in each group of layout.
        /// </summary>
        private void TraceRebasedItems(CopySetRegistry layout, List<CopyItem> rebaseObjects)
        {
            if (CopyScheduler.IsTracing == true)
            {
                foreach (BitCopy.AbsoluteCopySet copySet in layout.AbsoluteCopySets)
                {
                    CopyItem[] rebasedDests = new CopyItem[] { copySet.GetSourceItem(), copySet.GetTargetItem() };
                    foreach (CopyItem imported in rebasedDests)
                    {
                    }
                }

                foreach(CopyGroup cs in layout.CopyGroups)
                {
                    foreach(CopySetLink step in cs.Links)
                    {
                        CopyItem[] rebasedDests = new CopyItem[] { step.GetSourceItem(), step.GetTargetItem() };

                        foreach (CopyItem imported in rebasedDests)
                        {
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs only while tracing: it looks up each step's CopySetId in layout through
        /// FindCopySetByKey, then walks the items through TraceRebasedItems.
        /// </summary>
        private void VerifyLinks(CopySetRegistry layout)
        {
            if (CopyScheduler.IsTracing == true)
            {
                foreach (CopyGroup cs in layout.CopyGroups)
                {
                    foreach (CopySetLink step in cs.Links)
                    {
                        layout.FindCopySetByKey(step.CopySetId);
                    }
                }
                TraceRebasedItems(layout, layout.Entries);
            }
        }

        /// <summary>
        /// Order matters: items must be merged first so RebaseItem can redirect references in the
        /// imported sets and sequences before they are added, and copy sets must be imported before
        /// sequences because ReplaceLinkSource rewrites step sources inside importedRegistry.CopyGroups.
        /// </summary>
        private void ImportAll()
        {
            MergeCredentials();
            // Each imported item is settled here, either added to the live list or rebased onto
            // its match, before any set or sequence is compared.
            foreach (CopyItem entry in importedRegistry.Entries)
            {
                MergeItem(entry);
            }

            TraceRebasedItems(importedRegistry, CopyScheduler.CopyRegistry.Entries);

            ImportCopySets();
            ImportSequences();

            // Checked against the live registry, which at this point holds the merged sets and
            // sequences.
            VerifyLinks(CopyScheduler.CopyRegistry);
        }

        /// <summary>
        /// The comparison is by reference, so only slots holding this exact imported object are
        /// redirected. Only the lists of importedRegistry are scanned, so sets already in the live
        /// registry keep their items. Example: a set with source A and target B, where A matched
        /// live A2, ends with source A2 and target B.
        /// </summary>
        private void RebaseItem(CopyItem importedEntry , CopyItem existingEntry)
        {
            foreach (BitCopy.AbsoluteCopySet copySet in importedRegistry.AbsoluteCopySets)
            {
                if (copySet.GetSourceItem() == importedEntry)
                {
                    copySet.SetSourceItem(existingEntry);
                }
                if (copySet.GetTargetItem() == importedEntry)
                {
                    copySet.SetTargetItem(existingEntry);
                }
            }

            foreach (CopyGroup sequence in importedRegistry.CopyGroups)
            {
                foreach (CopySetLink step in sequence.Links)
                {
                    if (step.GetSourceItem() == importedEntry)
                    {
                        step.SetSourceItem(existingEntry);
                    }
                    if (step.GetTargetItem() == importedEntry)
                    {
                        step.SetTargetItem(existingEntry);
                    }
                }
            }
        }

        /// <summary>
        /// Matching goes from the most specific test to the least: equal Key() values, then the
        /// item's own FindEquivalent lookup, then, for ChildCopyItem entries with IgnoresLetter
        /// false, an equal MountLetter compared case-insensitively.
        /// </summary>
        private void MergeItem(CopyItem entry)
        {
            // This is the live list itself, so an entry added here can be the match for a later
            // imported entry in the same import.
            List<CopyItem> existingEntries = CopyScheduler.CopyRegistry.Entries;
            CopyItem result = existingEntries.Find(delegate (CopyItem candidate)
            {
                return candidate.Key() == entry.Key();
            });

            // This fallback is reached only when no live item has an equal Key().
            if (result == null)
            {
                result = entry.FindEquivalent(existingEntries);
            }

            // add stays false only when one of the lookups found a match, and in that case the
            // entry is rebased below.
            bool add = false;

            if (result == null)
            {
                if (entry is ChildCopyItem)
                {
                    ChildCopyItem dir = entry as ChildCopyItem;
                    if (dir.IgnoresLetter == false)
                    {

                        result = existingEntries.Find(delegate (CopyItem candidate)
                        {
                            // Example: an imported directory on 'e' matches a live directory on
                            // 'E', provided neither has IgnoresLetter set.
                            return candidate is ChildCopyItem && (candidate as ChildCopyItem).IgnoresLetter == false && Char.ToUpper((candidate as ChildCopyItem).MountLetter) == Char.ToUpper(dir.MountLetter);
                        });

                        if (result == null)
                        {
                            dir.MountLetter = '\u0000';
                            add = true;
                        }
                    }
                    else
                    {
                        add = true;
                    }
                }
                else
                {
                    add = true;
                }
            }

            if (add)
            {
                existingEntries.Add(entry);
                CopyScheduler.WriteLog(StringTable.jea()
                    + entry.DisplayName() + StringTable.frv()
                    + entry.DisplayPath() + StringTable.GetString158());
            }

            else
            {
                // A matched entry is never added; the imported sets and steps are pointed at the
                // live item instead.
                RebaseItem(entry , result);
            }
        }

        private void MergeCredentials()
        {
            CopySetRegistry registry = CopyScheduler.CopyRegistry;

            // A credential is added only when FindCredentialByPrefix finds no live credential with
            // its Prefix; on a match, the live credential is kept and the imported one is dropped.
            foreach (CopyGroup2 importedCredential in importedRegistry.Credentials)
            {
                if (registry.FindCredentialByPrefix(importedCredential.Prefix) == null)
                {
                    registry.AddCredential(importedCredential);
                }
            }
        }

        /// <summary>
        /// A match on Id wins and sets equivalentSource; otherwise a case-insensitive match on Name
        /// counts as a clash. The first candidate that matches either test is returned.
        /// </summary>
        private BitCopy.AbsoluteCopySet FindCopySetClash(BitCopy.AbsoluteCopySet importedSet, out bool equivalentSource)
        {
            BitCopy.AbsoluteCopySet copySetClash = null;
            equivalentSource = false;

            foreach (BitCopy.AbsoluteCopySet candidate in CopyScheduler.CopyRegistry.AbsoluteCopySets)
            {
                if (TextHelper.AreEqual(candidate.Id, true, importedSet.Id) == true)
                {
                    equivalentSource = true;
                    copySetClash = candidate;
                }
                else if (TextHelper.AreEqual(candidate.Name, true, importedSet.Name) == true)
                {
                    copySetClash = candidate;
                }

                // The loop stops at the first candidate that matches either test, so list order
                // decides. Example: the live sets are X (name "Daily", Id 2) and Y (Id 7), and the
                // imported set has Id 7 and name "daily". X is returned, with equivalentSource
                // false.
                if (copySetClash != null) { break; }
            }

            return copySetClash;
        }

        /// <summary>
        /// Applies the same rules as FindCopySetClash to CopyGroups: an Id match sets
        /// equivalentSource, a case-insensitive Name match is enough, and the first matching
        /// candidate is returned.
        /// </summary>
        private CopyGroup FindSequenceClash(CopyGroup importedSequence, out bool equivalentSource)
        {
            CopyGroup groupClash = null;
            equivalentSource = false;

            foreach (CopyGroup candidate in CopyScheduler.CopyRegistry.CopyGroups)
            {
                if (TextHelper.AreEqual(candidate.Id, true, importedSequence.Id) == true)
                {
                    equivalentSource = true;
                    groupClash = candidate;
                }
                else if (TextHelper.AreEqual(candidate.Name, true, importedSequence.Name) == true)
                {
                    groupClash = candidate;
                }

                if (groupClash != null) { break; }
            }

            return groupClash;
        }

        /// <summary>
        /// Comparison is case-insensitive here, but the step test uses ==, so only steps whose CopySetId
        /// has the exact casing are rewritten. CopySet is cleared so that reference is resolved again
        /// from the new source.
        /// </summary>
        private void ReplaceLinkSource(string oldSource, string newSource)
        {
            // When the two Ids are equal apart from case, nothing is rewritten. Only steps in
            // importedRegistry are touched, never steps in the live registry.
            if (TextHelper.AreEqual(oldSource, true, newSource) == false)
            {
                foreach (CopyGroup sequence in importedRegistry.CopyGroups)
                {
                    foreach (CopySetLink step in sequence.Links)
                    {
                        if (step.CopySetId == oldSource)
                        {
                            step.CopySetId = newSource;
                            step.CopySet = null;
                        }
                    }
                }
            }
        }

        private void ImportCopySets()
        {
            // None means the user is asked at each clash. Once a reply has ApplyToAll set, its
            // choice is reused for every later copy set clash without asking.
            BitCopy.ImportConflictOption setGlobalOption = BitCopy.ImportConflictOption.None;

            foreach(BitCopy.AbsoluteCopySet importedSet in importedRegistry.AbsoluteCopySets)
            {
                bool clashSourceBased;
                BitCopy.AbsoluteCopySet clashSet = FindCopySetClash(importedSet, out clashSourceBased);

                if (clashSet != null)
                {
                    CopyScheduler.WriteLog(StringTable.jeb() + importedSet.Name + StringTable.gwv());

                    BitCopy.ImportConflictOption optionToApply = setGlobalOption;

                    if (setGlobalOption == BitCopy.ImportConflictOption.None)
                    {
                        if (ConflictHandler != null)
                        {
                            // The handler is given the imported set and the live set, each wrapped
                            // in a ReminderNode, and it returns both a choice and the ApplyToAll
                            // flag.
                            ImportConflictState ret = ConflictHandler(new ReminderNode(importedSet), new ReminderNode(clashSet));
                            optionToApply = ret.Choice;
                            if (ret.ApplyToAll == true)
                            {
                                setGlobalOption = optionToApply;
                            }
                        }
                        else
                        {
                            optionToApply = BitCopy.ImportConflictOption.UseImported;
                        }
                    }
                    else
                    {
                        optionToApply = setGlobalOption;
                    }
                    
                    // UseExisting drops the imported set and repoints its steps at the live set's
                    // Id. Example: imported Id "a1" clashing with live Id "b2" turns every
                    // imported step with CopySetId "a1" into "b2" and clears its CopySet.
                    if (optionToApply == BitCopy.ImportConflictOption.UseExisting)
                    {
                        ReplaceLinkSource(importedSet.Id , clashSet.Id);
                        CopyScheduler.WriteLog(StringTable.jec() + clashSet.Name
                            + StringTable.jed() + importedSet.Name
                            + StringTable.GetString158());
                    }
                    else if (optionToApply == BitCopy.ImportConflictOption.UseImported)
                    {
                        // The imported set takes over the existing set's Id, so links that
                        // already point at the existing set stay valid.
                        if (TextHelper.AreEqual(importedSet.Id, true, clashSet.Id) == false)
                        {
                            string oldSource = importedSet.Id;
                            importedSet.Id = clashSet.Id;
                            ReplaceLinkSource(oldSource, clashSet.Id);
                        }

                        // Detach() is called on the clashing set before it is removed from the
                        // registry.
                        clashSet.Detach();
                        // The live set is removed before AddCopySet, so the name check in
                        // MakeUniqueCopyName no longer sees it.
                        CopyScheduler.CopyRegistry.AbsoluteCopySets.Remove(clashSet);
                        AddCopySet(importedSet);

                        CopyScheduler.WriteLog(StringTable.jee() + clashSet.Name
                            + StringTable.jef() + importedSet.Name
                            + StringTable.GetString158());
                    }
                    else if (optionToApply == BitCopy.ImportConflictOption.KeepBoth)
                    {
                        // KeepBoth gives the imported set a fresh Id and a unique name, and
                        // ReplaceLinkSource makes the imported steps follow the new Id.
                        string oldSource = importedSet.Id;
                        importedSet.Id = CopyScheduler.CreateUniqueId();
                        importedSet.Name = CopyScheduler.CopyRegistry.MakeUniqueCopyName(importedSet.Name);
                        ReplaceLinkSource(oldSource , importedSet.Id);
                        AddCopySet(importedSet);

                        CopyScheduler.WriteLog(StringTable.jeg() + importedSet.Name + StringTable.GetString158());
                    }
                }
                else
                {
                    // A set with no clash is added directly, though AddCopySet may still change
                    // its name.
                    AddCopySet(importedSet);
                    CopyScheduler.WriteLog(StringTable.jeg() + importedSet.Name + StringTable.GetString158());
                }
            }
        }

        private void AddCopySet(BitCopy.AbsoluteCopySet importedSet)
        {
            // A set's name goes through MakeUniqueCopyName on every add, including names that were
            // already made unique for KeepBoth.
            importedSet.Name = CopyScheduler.CopyRegistry.MakeUniqueCopyName(importedSet.Name);
            CopyScheduler.CopyRegistry.AbsoluteCopySets.Add(importedSet);
        }

        private void ImportSequences()
        {
            // This is kept apart from the copy set choice, so an ApplyToAll given for copy sets
            // does not carry over to sequences.
            BitCopy.ImportConflictOption setGlobalOption = BitCopy.ImportConflictOption.None;

            foreach (CopyGroup importedSequence in importedRegistry.CopyGroups)
            {
                bool clashSourceBased;
                CopyGroup clashSequence = FindSequenceClash(importedSequence, out clashSourceBased);

                if (clashSequence != null)
                {
                    CopyScheduler.WriteLog(StringTable.jeh() + importedSequence.Name + StringTable.gwv());

                    BitCopy.ImportConflictOption optionToApply = setGlobalOption;

                    if (setGlobalOption == BitCopy.ImportConflictOption.None)
                    {
                        if (ConflictHandler != null)
                        {
                            ImportConflictState ret = ConflictHandler(new ReminderNode(importedSequence), new ReminderNode(clashSequence));
                            optionToApply = ret.Choice;
                            if (ret.ApplyToAll == true)
                            {
                                setGlobalOption = optionToApply;
                            }
                        }
                        else
                        {
                            optionToApply = BitCopy.ImportConflictOption.UseImported;
                        }
                    }
                    else
                    {
                        optionToApply = setGlobalOption;
                    }

                    // UseExisting only logs; the imported sequence and its steps are not added.
                    if (optionToApply == BitCopy.ImportConflictOption.UseExisting)
                    {
                        CopyScheduler.WriteLog(StringTable.jei() + clashSequence.Name
                            + StringTable.jej() + importedSequence.Name
                            + StringTable.GetString158());
                    }
                    else if (optionToApply == BitCopy.ImportConflictOption.UseImported)
                    {
                        // Unlike copy sets, the imported sequence keeps its own Id and does not
                        // take over the Id of the live sequence it replaces.
                        CopyScheduler.CopyRegistry.CopyGroups.Remove(clashSequence);
                        AddSequence(importedSequence);

                        CopyScheduler.WriteLog(StringTable.jek() + clashSequence.Name
                            + StringTable.jel() + importedSequence.Name
                            + StringTable.GetString158());
                    }
                    else if (optionToApply == BitCopy.ImportConflictOption.KeepBoth)
                    {
                        // KeepBoth needs only a fresh Id here, because AddSequence makes the name
                        // unique.
                        importedSequence.Id = CopyScheduler.CreateUniqueId();
                        AddSequence(importedSequence);

                        CopyScheduler.WriteLog(StringTable.jem() + importedSequence.Name + StringTable.GetString158());
                    }
                    else if (optionToApply == BitCopy.ImportConflictOption.MergeLinks)
                    {
                        // Steps already in the existing sequence (case-insensitive Id) are
                        // skipped; new steps are appended, and if FindBySubPath finds one with the
                        // same SubPath and CopySetId, SubPath is reset from UniqueSubPath first.
                        foreach (CopySetLink importedStep in importedSequence.Links)
                        {
                            if (clashSequence.Links.Find(delegate (CopySetLink candidate){return TextHelper.AreEqual(candidate.Id, true, importedStep.Id);}) == null)
                            {
                                if (CopySetLink.FindBySubPath(clashSequence.Links , importedStep.SubPath , importedStep.CopySetId) != null)
                                {
                                    importedStep.SubPath = CopySetLink.UniqueSubPath(clashSequence.Links , importedStep.CopySetId);
                                }
                                // The step object is moved into the live sequence, and the
                                // imported sequence itself is not added.
                                clashSequence.Links.Add(importedStep);
                                CopyScheduler.WriteLog(StringTable.jen() + importedStep.DisplayName() + StringTable.jeo());
                            }
                        }
                    }
                }
                else
                {
                    AddSequence(importedSequence);
                    CopyScheduler.WriteLog(StringTable.jem() + importedSequence.Name + StringTable.fvc() + TextHelper.FormatCount(StringTable.gre(), importedSequence.Links.Count) + StringTable.GetString158());
                }

            }

            // References are resolved once after all additions, so steps whose CopySet was cleared are
            // linked again, and then the lists are sorted.
            CopyScheduler.CopyRegistry.ResolveReferences();
            // Sorting comes after ResolveReferences, so the lists are sorted with their references
            // already resolved.
            CopyScheduler.CopyRegistry.SortGroups();
            CopyScheduler.CopyRegistry.SortCopySets();
        }

        /// <summary>
        /// Sequences get their names through the same MakeUniqueCopyName as copy sets.
        /// </summary>
        private void AddSequence(CopyGroup importedSequence)
        {
            importedSequence.Name = CopyScheduler.CopyRegistry.MakeUniqueCopyName(importedSequence.Name);
            CopyScheduler.CopyRegistry.CopyGroups.Add(importedSequence);
        }

        #region Override Methods

        /// <summary>
        /// While the task runs, archive notifications are reported as errors through
        /// OnArchiveNotified; the handler is removed at the end of the method.
        /// </summary>
        internal override void Run()
        {
            ArchiveStore.AddNotified(new EventHandler<ArchiveStore.ArchiveEventArgs>(OnArchiveNotified));
            ImportAll();
            // Extraction runs after the merge, and IsCancelled is checked only after both have
            // run, so a cancelled import has already changed the live registry.
            int numExportedCopySetsFound = ExtractExports();
            string newLine = Environment.NewLine;

            if (IsCancelled() == false)
            {
                // All counts come from importedRegistry, so they describe what the import
                // contained, not what was added after conflicts were resolved.
                int numCopySets = importedRegistry.AbsoluteCopySets.Count;
                int numGroups = importedRegistry.CopyGroups.Count;
                int numLinks = 0;
                foreach (CopyGroup group in importedRegistry.CopyGroups)
                {
                    numLinks += group.Links.Count;
                }
                int numCredentials = importedRegistry.Credentials.Count;
                int numEntries = importedRegistry.Entries.Count;

                string summary = StringTable.jep() + newLine
                    + StringTable.gqu() + TextHelper.FormatCount(StringTable.ggv() , numCopySets);
                // The group and link counts are shown only when the import holds at least one
                // group.
                if (numGroups > 0)
                {
                    summary += StringTable.GetString33() + TextHelper.FormatCount(StringTable.ggx() , numGroups) + StringTable.GetString33()
                       + TextHelper.FormatCount(StringTable.ggy() , numLinks);
                }

                // The second summary line lists items, credentials and extracted exports, and
                // appears when any of the three is nonzero.
                if (numEntries > 0 || numCredentials > 0 || numExportedCopySetsFound > 0)
                {
                    summary += StringTable.gjc() +
                        newLine + StringTable.gqu() + TextHelper.FormatCount(StringTable.jbr() , numEntries) + StringTable.GetString33()
                            + TextHelper.FormatCount(StringTable.jbq() , numCredentials) + StringTable.GetString33()
                            + TextHelper.FormatCount(StringTable.jeq() , numExportedCopySetsFound);
                }

                ReportSuccess(summary
                    + newLine + StringTable.jer()
                    + newLine + StringTable.gqu() + importPath + StringTable.GetString158());
            }
            else
            {
                ReportError(StringTable.jes()
                   + newLine + StringTable.gqu() + importPath
                   + newLine + StringTable.jbu());
            }

            ArchiveStore.RemoveNotified(new EventHandler<ArchiveStore.ArchiveEventArgs>(OnArchiveNotified));
        }

        /// <summary>
        /// Returns 0 when includeExports is false or the archive does not hold exactly one entry.
        /// If an exception occurs, it returns whatever count was set before the failure.
        /// </summary>
        private int ExtractExports()
        {
            int exportedCopySetsFound = 0;

            if (includeExports == true)
            {
                try
                {
                    ArchiveStore archive = new ArchiveStore(importPath, ArchiveStore.OpenMode.Read);
                    if (archive.ListEntries().Count == 1)
                    {
                        exportedCopySetsFound = archive.ExtractAll(CopyScheduler.DataRoot , StringTable.GetString660() , StringTable.GetString2097()); // Only copy exports to cache if there's just one file in the archive
                    }
                    else
                    {
                        // With a wrong entry count, nothing is extracted, but the archive is still
                        // closed.
                        ReportError(StringTable.jet());
                    }
                    archive.Close();
                }
                catch (Exception ex)
                {
                    // Any failure while opening, listing, extracting or closing is reported
                    // together with the path and the exception message.
                    ReportError(StringTable.jeu() + importPath + StringTable.jev() + ex.Message);
                }
            }

            return exportedCopySetsFound;
        }

        /// <summary>
        /// Turns each message raised by ArchiveStore during this task into a reported error.
        /// </summary>
        private void OnArchiveNotified(object sender , ArchiveStore.ArchiveEventArgs args)
        {
            ReportError(args.Message);
        }

        #endregion Override Methods

        #endregion Private Methods
    }
}
