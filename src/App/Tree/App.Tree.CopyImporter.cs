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
        public CopyImporter() : base()
        {
            ekj = string.Empty;
            ekk = true;
        }

        #region Internal Methods

        /// <summary>
        /// overwriteConflicts only controls whether exported files are extracted in ExtractExports;
        /// name clashes are resolved separately through the ekl callback.
        /// </summary>
        internal void BeginImport(CopySetRegistry importedLayout , bool overwriteConflicts , string path)
        {
            eki = importedLayout;
            ekk = overwriteConflicts;
            ekj = path;
            zg();
        }

        #endregion Internal Methods

        #region Private Methods

        /// <summary>
        /// Walks both destination items of each copy set and each step; the loop bodies do nothing,
        /// so the only effect is evaluating those accessors when tracing is on.
        /// </summary>
        private void TraceRebasedItems(CopySetRegistry layout, List<CopyItem> rebaseObjects)
        {
            if (CopyScheduler.IsTracing() == true)
            {
                foreach (BitCopy.AbsoluteCopySet copySet in layout.AbsoluteCopySets)
                {
                    CopyItem[] rebasedDests = new CopyItem[] { copySet.bmq(), copySet.bmr() };
                    foreach (CopyItem imported in rebasedDests)
                    {
                    }
                }

                foreach(CopyGroup cs in layout.CopyGroups)
                {
                    foreach(CopySetLink step in cs.att)
                    {
                        CopyItem[] rebasedDests = new CopyItem[] { step.avs(), step.avw() };

                        foreach (CopyItem imported in rebasedDests)
                        {
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs only when tracing is enabled, so it costs nothing in normal runs.
        /// </summary>
        private void VerifyLinks(CopySetRegistry layout)
        {
            if (CopyScheduler.IsTracing() == true)
            {
                foreach (CopyGroup cs in layout.CopyGroups)
                {
                    foreach (CopySetLink step in cs.att)
                    {
                        layout.FindCopySetByKey(step.auy);
                    }
                }
                TraceRebasedItems(layout, layout.Entries);
            }
        }

        /// <summary>
        /// Order matters: items must be merged first so RebaseItem can redirect references in the
        /// imported sets and sequences before they are added, and copy sets must be imported before
        /// sequences because ReplaceLinkSource rewrites step sources inside eki.CopyGroups.
        /// </summary>
        private void ImportAll()
        {
            MergeSavedSelections();
            foreach (CopyItem commonRoot in eki.Entries)
            {
                MergeItem(commonRoot);
            }

            TraceRebasedItems(eki, CopyScheduler.CopyRegistry.Entries);

            ImportCopySets();
            ImportSequences();

            VerifyLinks(CopyScheduler.CopyRegistry);
        }

        /// <summary>
        /// Redirects every reference in the imported data from an imported item to the equivalent
        /// existing one, so the merged configuration holds a single instance per item.
        /// </summary>
        private void RebaseItem(CopyItem importedCommonRoot , CopyItem rebaseCommonRoot)
        {
            foreach (BitCopy.AbsoluteCopySet copySet in eki.AbsoluteCopySets)
            {
                if (copySet.bmq() == importedCommonRoot)
                {
                    copySet.yj(rebaseCommonRoot);
                }
                if (copySet.bmr() == importedCommonRoot)
                {
                    copySet.bms(rebaseCommonRoot);
                }
            }

            foreach (CopyGroup sequence in eki.CopyGroups)
            {
                foreach (CopySetLink step in sequence.att)
                {
                    if (step.avs() == importedCommonRoot)
                    {
                        step.avp(rebaseCommonRoot);
                    }
                    if (step.avw() == importedCommonRoot)
                    {
                        step.avq(rebaseCommonRoot);
                    }
                }
            }
        }

        /// <summary>
        /// Matching goes from the most specific test to the least: equal ami() values, then the
        /// item's own yj lookup, then, for ChildCopyItem entries with anc false, an equal amo
        /// letter compared case-insensitively.
        /// </summary>
        private void MergeItem(CopyItem commonRoot)
        {
            List<CopyItem> existingCommonRoots = CopyScheduler.CopyRegistry.Entries;
            CopyItem result = existingCommonRoots.Find(delegate (CopyItem candidate)
            {
                return candidate.ami() == commonRoot.ami();
            });

            if (result == null)
            {
                result = commonRoot.yj(existingCommonRoots);
            }

            bool add = false;

            if (result == null)
            {
                if (commonRoot is ChildCopyItem)
                {
                    ChildCopyItem dir = commonRoot as ChildCopyItem;
                    if (dir.anc == false)
                    {

                        result = existingCommonRoots.Find(delegate (CopyItem candidate)
                        {
                            return candidate is ChildCopyItem && (candidate as ChildCopyItem).anc == false && Char.ToUpper((candidate as ChildCopyItem).amo) == Char.ToUpper(dir.amo);
                        });

                        if (result == null)
                        {
                            // A new entry whose letter matched nothing keeps no letter, so an
                            // imported letter is not carried over onto this machine.
                            dir.amo = '\u0000';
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
                // The imported object itself is added, so references in the imported sets already
                // point at it and need no rebasing.
                existingCommonRoots.Add(commonRoot);
                CopyScheduler.WriteLog(StringTable.jea()
                    + commonRoot.zb() + StringTable.frv()
                    + commonRoot.ame() + StringTable.GetString158());
            }

            else
            {
                RebaseItem(commonRoot , result);
            }
        }

        /// <summary>
        /// Selections are matched by exact name only; an imported selection whose name already
        /// exists is dropped rather than merged.
        /// </summary>
        private void MergeSavedSelections()
        {
            CopySetRegistry knownSystemRootLayout = CopyScheduler.CopyRegistry;

            foreach (CopyGroup2 importedSavedSelection in eki.Credentials)
            {
                if (knownSystemRootLayout.FindGroupByExactName(importedSavedSelection.dgp) == null)
                {
                    knownSystemRootLayout.AddGroup(importedSavedSelection);
                }
            }
        }

        /// <summary>
        /// A match on blz wins and sets equivalentSource; otherwise a case-insensitive match on blu
        /// counts as a clash. The first candidate that matches either test is returned.
        /// </summary>
        private BitCopy.AbsoluteCopySet FindCopySetClash(BitCopy.AbsoluteCopySet importedSet, out bool equivalentSource)
        {
            BitCopy.AbsoluteCopySet copySetClash = null;
            equivalentSource = false;

            foreach (BitCopy.AbsoluteCopySet candidate in CopyScheduler.CopyRegistry.AbsoluteCopySets)
            {
                if (TextHelper.esn(candidate.blz, true, importedSet.blz) == true)
                {
                    equivalentSource = true;
                    copySetClash = candidate;
                }
                else if (TextHelper.esn(candidate.blu, true, importedSet.blu) == true)
                {
                    copySetClash = candidate;
                }

                if (copySetClash != null) { break; }
            }

            return copySetClash;
        }

        private CopyGroup FindSequenceClash(CopyGroup importedSequence, out bool equivalentSource)
        {
            CopyGroup iaClash = null;
            equivalentSource = false;

            foreach (CopyGroup candidate in CopyScheduler.CopyRegistry.CopyGroups)
            {
                if (TextHelper.esn(candidate.atx, true, importedSequence.atx) == true)
                {
                    equivalentSource = true;
                    iaClash = candidate;
                }
                else if (TextHelper.esn(candidate.atu, true, importedSequence.atu) == true)
                {
                    iaClash = candidate;
                }

                if (iaClash != null) { break; }
            }

            return iaClash;
        }

        /// <summary>
        /// Comparison is case-insensitive here, but the step test uses ==, so only steps whose auy
        /// has the exact casing are rewritten. aux is cleared so that reference is resolved again
        /// from the new source.
        /// </summary>
        private void ReplaceLinkSource(string oldSource, string newSource)
        {
            if (TextHelper.esn(oldSource, true, newSource) == false)
            {
                foreach (CopyGroup sequence in eki.CopyGroups)
                {
                    foreach (CopySetLink step in sequence.att)
                    {
                        if (step.auy == oldSource)
                        {
                            step.auy = newSource;
                            step.aux = null;
                        }
                    }
                }
            }
        }

        private void ImportCopySets()
        {
            BitCopy.ImportConflictOption setGlobalOption = BitCopy.ImportConflictOption.None;

            foreach(BitCopy.AbsoluteCopySet importedSet in eki.AbsoluteCopySets)
            {
                bool clashSourceBased;
                BitCopy.AbsoluteCopySet clashSet = FindCopySetClash(importedSet, out clashSourceBased);

                if (clashSet != null)
                {
                    CopyScheduler.WriteLog(StringTable.jeb() + importedSet.blu + StringTable.gwv());

                    // A choice marked "apply to all" is remembered only for this loop; copy sets
                    // and sequences each ask again.
                    BitCopy.ImportConflictOption optionToApply = setGlobalOption;

                    if (setGlobalOption == BitCopy.ImportConflictOption.None)
                    {
                        if (ekl != null)
                        {
                            ImportConflictState ret = ekl(new ReminderNode((BitCopy.CopySet)importedSet), new ReminderNode((BitCopy.CopySet)clashSet));
                            optionToApply = ret.Choice;
                            if (ret.ApplyToAll == true)
                            {
                                setGlobalOption = optionToApply;
                            }
                        }
                        else
                        {
                            // With no callback, a clash always keeps the imported copy set.
                            optionToApply = BitCopy.ImportConflictOption.UseImported;
                        }
                    }
                    else
                    {
                        optionToApply = setGlobalOption;
                    }
                    
                    if (optionToApply == BitCopy.ImportConflictOption.UseExisting)
                    {
                        // The imported set is dropped, so imported steps that referenced it are
                        // pointed at the existing set.
                        ReplaceLinkSource(importedSet.blz , clashSet.blz);
                        CopyScheduler.WriteLog(StringTable.jec() + clashSet.blu
                            + StringTable.jed() + importedSet.blu
                            + StringTable.GetString158());
                    }
                    else if (optionToApply == BitCopy.ImportConflictOption.UseImported)
                    {
                        // The imported set takes over the existing set's blz, so links that
                        // already point at the existing set stay valid.
                        if (TextHelper.esn(importedSet.blz, true, clashSet.blz) == false)
                        {
                            string oldSource = importedSet.blz;
                            importedSet.blz = clashSet.blz;
                            ReplaceLinkSource(oldSource, clashSet.blz);
                        }

                        // bng() is called on the clashing set before it is removed from the
                        // registry.
                        clashSet.bng();
                        CopyScheduler.CopyRegistry.AbsoluteCopySets.Remove(clashSet);
                        AddCopySet(importedSet);

                        CopyScheduler.WriteLog(StringTable.jee() + clashSet.blu
                            + StringTable.jef() + importedSet.blu
                            + StringTable.GetString158());
                    }
                    else if (optionToApply == BitCopy.ImportConflictOption.KeepBoth)
                    {
                        string oldSource = importedSet.blz;
                        // A fresh id and a unique name keep both entries distinct; imported steps
                        // follow the new id.
                        importedSet.blz = CopyScheduler.CreateUniqueId();
                        importedSet.blu = CopyScheduler.CopyRegistry.MakeUniqueCopyName(importedSet.blu);
                        ReplaceLinkSource(oldSource , importedSet.blz);
                        AddCopySet(importedSet);

                        CopyScheduler.WriteLog(StringTable.jeg() + importedSet.blu + StringTable.GetString158());
                    }
                }
                else
                {
                    AddCopySet(importedSet);
                    CopyScheduler.WriteLog(StringTable.jeg() + importedSet.blu + StringTable.GetString158());
                }
            }
        }

        private void AddCopySet(BitCopy.AbsoluteCopySet importedSet)
        {
            // The name is made unique even when no clash was found, because FindCopySetClash
            // matched only the first candidate.
            importedSet.blu = CopyScheduler.CopyRegistry.MakeUniqueCopyName(importedSet.blu);
            CopyScheduler.CopyRegistry.AbsoluteCopySets.Add(importedSet);
        }

        private void ImportSequences()
        {
            BitCopy.ImportConflictOption setGlobalOption = BitCopy.ImportConflictOption.None;

            foreach (CopyGroup importedSequence in eki.CopyGroups)
            {
                bool clashSourceBased;
                CopyGroup clashSequence = FindSequenceClash(importedSequence, out clashSourceBased);

                if (clashSequence != null)
                {
                    CopyScheduler.WriteLog(StringTable.jeh() + importedSequence.atu + StringTable.gwv());

                    BitCopy.ImportConflictOption optionToApply = setGlobalOption;

                    if (setGlobalOption == BitCopy.ImportConflictOption.None)
                    {
                        if (ekl != null)
                        {
                            ImportConflictState ret = ekl(new ReminderNode(importedSequence), new ReminderNode(clashSequence));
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

                    // The imported sequence is simply not added.
                    if (optionToApply == BitCopy.ImportConflictOption.UseExisting)
                    {
                        CopyScheduler.WriteLog(StringTable.jei() + clashSequence.atu
                            + StringTable.jej() + importedSequence.atu
                            + StringTable.GetString158());
                    }
                    else if (optionToApply == BitCopy.ImportConflictOption.UseImported)
                    {
                        CopyScheduler.CopyRegistry.CopyGroups.Remove(clashSequence);
                        AddSequence(importedSequence);

                        CopyScheduler.WriteLog(StringTable.jek() + clashSequence.atu
                            + StringTable.jel() + importedSequence.atu
                            + StringTable.GetString158());
                    }
                    else if (optionToApply == BitCopy.ImportConflictOption.KeepBoth)
                    {
                        // Only the id is replaced; AddSequence still makes the name unique.
                        importedSequence.atx = CopyScheduler.CreateUniqueId();
                        AddSequence(importedSequence);

                        CopyScheduler.WriteLog(StringTable.jem() + importedSequence.atu + StringTable.GetString158());
                    }
                    else if (optionToApply == BitCopy.ImportConflictOption.MergeLinks)
                    {
                        // Steps already in the existing sequence (case-insensitive avo) are
                        // skipped; new steps are appended, and if avp finds a step matching avd
                        // and auy, avd is reset from the auy-only overload before the add.
                        foreach (CopySetLink importedStep in importedSequence.att)
                        {
                            if (clashSequence.att.Find(delegate (CopySetLink candidate){return TextHelper.esn(candidate.avo, true, importedStep.avo);}) == null)
                            {
                                if (CopySetLink.avp(clashSequence.att , importedStep.avd , importedStep.auy) != null)
                                {
                                    importedStep.avd = CopySetLink.avp(clashSequence.att , importedStep.auy);
                                }
                                clashSequence.att.Add(importedStep);
                                CopyScheduler.WriteLog(StringTable.jen() + importedStep.awf() + StringTable.jeo());
                            }
                        }
                    }
                }
                else
                {
                    AddSequence(importedSequence);
                    CopyScheduler.WriteLog(StringTable.jem() + importedSequence.atu + StringTable.fvc() + TextHelper.esn(StringTable.gre(), importedSequence.att.Count) + StringTable.GetString158());
                }

            }

            // References are resolved once after all additions, so steps whose aux was cleared are
            // linked again, and then the lists are sorted.
            CopyScheduler.CopyRegistry.ResolveReferences();
            CopyScheduler.CopyRegistry.SortGroups();
            CopyScheduler.CopyRegistry.SortCopySets();
        }

        private void AddSequence(CopyGroup importedSequence)
        {
            importedSequence.atu = CopyScheduler.CopyRegistry.MakeUniqueCopyName(importedSequence.atu);
            CopyScheduler.CopyRegistry.CopyGroups.Add(importedSequence);
        }

        #region Override Methods

        internal override void Run()
        {
            ArchiveStore.AddNotified(new EventHandler<ArchiveStore.ArchiveEventArgs>(OnArchiveNotified));
            ImportAll();
            int numExportedCopySetsFound = ExtractExports();
            string lb = Environment.NewLine;

            // Totals are taken from the imported data, so they include entries that were skipped
            // or replaced during merging.
            if (zf() == false)
            {
                int numCopySets = eki.AbsoluteCopySets.Count;
                int numSequences = eki.CopyGroups.Count;
                int numSteps = 0;
                foreach (CopyGroup progressSequence in eki.CopyGroups)
                {
                    numSteps += progressSequence.att.Count;
                }
                int numSelections = eki.Credentials.Count;
                int numObjects = eki.Entries.Count;

                string er = StringTable.jep() + lb
                    + StringTable.gqu() + TextHelper.esn(StringTable.ggv() , numCopySets);
                if (numSequences > 0)
                {
                    er += StringTable.GetString33() + TextHelper.esn(StringTable.ggx() , numSequences) + StringTable.GetString33()
                       + TextHelper.esn(StringTable.ggy() , numSteps);
                }

                if (numObjects > 0 || numSelections > 0 || numExportedCopySetsFound > 0)
                {
                    er += StringTable.gjc() +
                        lb + StringTable.gqu() + TextHelper.esn(StringTable.jbr() , numObjects) + StringTable.GetString33()
                            + TextHelper.esn(StringTable.jbq() , numSelections) + StringTable.GetString33()
                            + TextHelper.esn(StringTable.jeq() , numExportedCopySetsFound);
                }

                zb(er
                    + lb + StringTable.jer()
                    + lb + StringTable.gqu() + ekj + StringTable.GetString158());
            }
            else
            {
                zc(StringTable.jes()
                   + lb + StringTable.gqu() + ekj
                   + lb + StringTable.jbu());
            }

            ArchiveStore.RemoveNotified(new EventHandler<ArchiveStore.ArchiveEventArgs>(OnArchiveNotified));
        }

        /// <summary>
        /// Returns 0 when extraction is off or fails; errors are reported, not thrown.
        /// </summary>
        private int ExtractExports()
        {
            int exportedCopySetsFound = 0;

            if (ekk == true)
            {
                try
                {
                    ArchiveStore fileCacheWriter = new ArchiveStore(ekj, ArchiveStore.OpenMode.Read);
                    // Exports are extracted only when the archive lists exactly one entry;
                    // otherwise a message is reported and nothing is extracted.
                    if (fileCacheWriter.ListEntries().Count == 1)
                    {
                        exportedCopySetsFound = fileCacheWriter.ExtractAll(CopyScheduler.DataRoot , StringTable.fxf() , StringTable.iam()); // Only copy exports to cache if there's just one file in the archive
                    }
                    else
                    {
                        zc(StringTable.jet());
                    }
                    fileCacheWriter.Close();
                }
                catch (Exception ex)
                {
                    zc(StringTable.jeu() + ekj + StringTable.jev() + ex.Message);
                }
            }

            return exportedCopySetsFound;
        }

        private void OnArchiveNotified(object sender , ArchiveStore.ArchiveEventArgs args)
        {
            zc(args.Message);
        }

        #endregion Override Methods

        #endregion Private Methods
    }
}
