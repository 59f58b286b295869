/*
 * Keeps a register of copy items, absolute copy sets, groups of links to copy sets, and
 * credentials keyed by path prefix, and turns them into text lines and back. Callers feed one text
 * line at a time to AddFromSpec, then call SortEverything, which binds links and sets to items by
 * key, turns rooted paths into items through OpenEntry, sorts, and initializes the copy sets.
 * Entries is shared across threads and every method that touches it under a lock locks the list
 * itself, and the credential methods lock Credentials in the same way. AbsoluteCopySets and
 * CopyGroups are used without locks, and the sort methods replace them with new lists.
 */
using App.Binding;
using App.Tree;
using BitCopy;
using BitCopy.Items;
using Localization;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
namespace Support
{
    /// <summary>
    /// All state lives in the public fields at the end of the class. Entries and Credentials double
    /// as lock objects, so they are only changed in place (Add, Remove, Clear, AddRange) and never
    /// reassigned in this class; reassigning them would leave threads locking different objects.
    /// </summary>
    internal class CopySetRegistry
    {
        /// <summary>
        /// Returns a copy, so callers can loop over it while Entries is being changed. The copy is
        /// taken under the lock on Entries.
        /// </summary>
        internal List<CopyItem> AllItems ()
        {
            // Locking here and in AddEntry or RemoveEntry on the same list object means the clone
            // never sees a list that is halfway through a change.
            lock (Entries) {
                return ListCloner<CopyItem>.Clone (Entries);
            }
        }

        internal void AddFromSpec (string spec)
        {
            AbsoluteCopySet copySet;
            // The three string-table prefixes are tested in a fixed order and the first match
            // wins, so a line that could match two prefixes goes to the earlier branch. The prefix
            // is stripped before the rest of the text goes to the matching constructor.
            if (spec.StartsWith (StringTable.GetString723 ())) {
                copySet = new AbsoluteCopySet (ConfigSerializer.StripPrefix (
                         spec,
                         StringTable.GetString723 ()));
                AbsoluteCopySets.Add (copySet);
            } else {
                CopyGroup group;
                if (spec.StartsWith (StringTable.GetString724 ())) {
                    group = new CopyGroup (ConfigSerializer.StripPrefix (
                             spec,
                             StringTable.GetString724 ()));
                    CopyGroups.Add (group);
                } else {
                    CopyGroup2 credential;
                    if (spec.StartsWith (StringTable.GetString725 ())) {
                        credential = new CopyGroup2 (ConfigSerializer.StripPrefix (
                                 spec,
                                 StringTable.GetString725 ()));
                        Credentials.Add (credential);
                    } else {
                        // A line with none of the prefixes is read as a plain copy item. When
                        // Parse gives null the line is dropped with no error.
                        var item = CopyItem.Parse (spec);
                        if (item != null) {
                            AddEntry (item);
                        }
                    }
                }
            }
        }

        internal string BuildSummary ()
        {
            // Every part is written with a newline before it, so a non-empty summary starts with a
            // newline and an empty register gives an empty string. Credentials, copy sets and
            // groups use the same string-table prefixes that AddFromSpec checks, so each of those
            // lines goes back to the branch it came from.
            var text = string.Empty;

            foreach (CopyGroup2 credential in Credentials) {
                text = text+Environment.NewLine+StringTable.GetString725 ()+credential.Serialize ();
            }

            // Entries is read here without the lock that AddEntry and RemoveEntry take, and plain
            // items are written with no prefix.
            foreach (var item in Entries) {
                text = text+Environment.NewLine+item.ToSpec ();
            }

            foreach (AbsoluteCopySet copySet in AbsoluteCopySets) {
                text = text+Environment.NewLine+StringTable.GetString723 ()+copySet.ToConfigString ();
            }

            foreach (CopyGroup group in CopyGroups) {
                text =
                    text
                    +Environment.NewLine
                    +StringTable.GetString724 ()
                    +group.Serialize ();
            }

            return text;
        }

        internal void ResolveReferences ()
        {
            // Binds by stored ids and keys only. Any id or key with no match leaves null in the
            // link or copy set, with no error.
            foreach (CopyGroup group in CopyGroups) {
                ResolveGroupEntries (group);
            }

            foreach (AbsoluteCopySet copySet in AbsoluteCopySets) {
                ResolveCopySetPaths (copySet);
            }
        }

        internal void ResolveCopySetPaths (AbsoluteCopySet copySet)
        {
            // FindEntryByPath compares against item.Key(), not the full path. Rooted paths are
            // handled later by ResolveCopySetPath.
            copySet.SetSourceItem (FindEntryByPath (copySet.SourceKey));
            copySet.SetTargetItem (FindEntryByPath (copySet.TargetKey));
        }

        internal void ResolveGroupEntries (CopyGroup group)
        {
            foreach (CopySetLink link in group.Links) {
                ResolveResourcePaths (link);
            }
        }

        internal void ResolveResourcePaths (CopySetLink link)
        {
            // The copy set is found by its Id through FindCopySetByKey. SortGroups later reads
            // link.CopySet.Name, so this binding has to happen first.
            link.CopySet = FindCopySetByKey (link.CopySetId);
            link.SetSourceItem (FindEntryByPath (link.SourceKey));
            link.SetTargetItem (FindEntryByPath (link.TargetKey));
        }

        internal List<CopySetLink> FindLinksToCopySet (string copySetId)
        {
            var list = new List<CopySetLink> ();
            // A null or empty id returns an empty list at once, so links with no id are never
            // matched to each other.
            if (!TextHelper.IsNullOrEmpty (copySetId)) {
                foreach (CopyGroup group in CopyGroups) {
                    foreach (CopySetLink link in group.Links) {
                        if (link.CopySetId == copySetId) {
                            list.Add (link);
                        }
                    }
                }
            }
            return list;
        }

        internal void RefreshAbsoluteCopySets ()
        {
            foreach (AbsoluteCopySet copySet in AbsoluteCopySets) {
                // Runs on every absolute copy set in list order. SortEverything calls it last, so
                // it sees the sorted order and the bound items.
                copySet.Initialize ();
            }
        }

        /// <summary>
        /// The order matters here. References are bound by key first. Then the system-directory
        /// drive is added only when the register is still empty. Rooted paths are turned into
        /// entries next. Sorting comes after that, because SortGroups reads link.CopySet.Name,
        /// which needs the copy sets already linked. Initialize runs last on the final order.
        /// </summary>
        internal void SortEverything ()
        {
            ResolveReferences ();
            AddSystemDirectoryEntry ();
            ResolveAllPaths ();
            SortCopySets ();
            SortGroups ();
            RefreshAbsoluteCopySets ();
        }

        internal List<ReminderNode> GetSortedNodes<T0> (Func<ReminderNode, T0> keySelector, bool descending)
        {
            // Each call wraps the groups and copy sets in new ReminderNode objects, so the nodes
            // returned are not kept by the registry.
            return SortDepthFirst (
                TreeEntries (),
                keySelector,
                descending);
        }

        internal static List<ReminderNode> SortDepthFirst<T0> (IEnumerable<ReminderNode> nodes, Func<ReminderNode, T0> keySelector,
                                          bool descending)
        {
            // Pre-order result: each node comes right before its own sorted subtree. For example,
            // with roots B (children y, x) and A (no children) in ascending order, the result is
            // A, B, x, y.
            var list = new List<ReminderNode> ();
            AppendSorted (
                nodes,
                keySelector,
                list,
                descending);
            return list;
        }

        static void AppendSorted<T0> (IEnumerable<ReminderNode> nodes, Func<ReminderNode, T0> keySelector,
                             List<ReminderNode> result, bool descending)
        {
            // Each level is sorted on its own by the same key and direction. Children are never
            // mixed with nodes from other levels, so a child never moves above its parent. OrderBy
            // is a stable sort, so equal keys keep their source order.
            foreach (var node in (descending ? nodes.OrderByDescending (
                                    keySelector) : nodes.OrderBy (
                                    keySelector))) {
                result.Add (node);
                AppendSorted (
                    node.GetChildren (),
                    keySelector,
                    result,
                    descending);
            }
        }

        IEnumerable<ReminderNode> TreeEntries ()
        {
            // Groups always come before copy sets here. Only the top level is yielded, and
            // children come from node.GetChildren() during the sort.
            foreach (CopyGroup group in CopyGroups) {
                yield return new ReminderNode (group);
            }
            foreach (AbsoluteCopySet copySet in AbsoluteCopySets) {
                yield return new ReminderNode (copySet);
            }
        }

        internal IEnumerable<CopyNode> TopLevelNodes ()
        {
            foreach (CopyGroup group in CopyGroups) {
                yield return new CopyNode (group);
            }
            foreach (AbsoluteCopySet copySet in AbsoluteCopySets) {
                yield return new CopyNode (copySet);
            }
        }

        internal int EntryCount ()
        {
            // Counts only groups and absolute copy sets. Items in Entries and links inside groups
            // are not counted.
            return CopyGroups.Count+AbsoluteCopySets.Count;
        }

        internal IEnumerable<ReminderNode> FlatEntries ()
        {
            // Each group's links are yielded before the group itself, then all copy sets follow.
            // FindEntryByName returns the first match in this order, so a link wins over a group
            // or copy set with the same target id.
            foreach (CopyGroup group in CopyGroups) {
                foreach (CopySetLink link in group.Links) {
                    yield return new ReminderNode (link);
                }
                yield return new ReminderNode (group);
            }
            foreach (AbsoluteCopySet copySet in AbsoluteCopySets) {
                yield return new ReminderNode (copySet);
            }
        }

        internal List<CopyNode> SortAllEntries<T0> (Func<CopyNode, T0> keySelector, bool descending)
        {
            return SortDepthFirst (
                TopLevelNodes (),
                keySelector,
                descending);
        }

        /// <summary>
        /// Same pre-order sort as the ReminderNode overload, but over CopyNode. Children come from
        /// GetLinkedChildren instead of GetChildren.
        /// </summary>
        internal static List<CopyNode> SortDepthFirst<T0> (IEnumerable<CopyNode> nodes, Func<CopyNode, T0> keySelector,
                                          bool descending)
        {
            var list = new List<CopyNode> ();
            AppendSorted (
                nodes,
                keySelector,
                list,
                descending);
            return list;
        }

        static void AppendSorted<T0> (IEnumerable<CopyNode> nodes, Func<CopyNode, T0> keySelector,
                             List<CopyNode> result, bool descending)
        {
            foreach (var node in (descending ? nodes.OrderByDescending (
                                   keySelector) : nodes.OrderBy (
                                   keySelector))) {
                result.Add (node);
                AppendSorted (
                    node.GetLinkedChildren (),
                    keySelector,
                    result,
                    descending);
            }
        }

        internal static string CreateUniqueId ()
        {
            // Guid.ToString() with no format gives the 36-character hyphenated form, so ids made
            // here have a fixed length and no braces.
            return Guid
                  .NewGuid ()
                  .ToString ();
        }

        internal AbsoluteCopySet FindCopySetByName (string name)
        {
            foreach (AbsoluteCopySet copySet in AbsoluteCopySets) {
                // NamesEqual decides the match. The first copy set in list order whose name
                // matches is returned.
                if (CopyNodeBase.NamesEqual (copySet.Name, name)) {
                    return copySet;
                }
            }
            return null;
        }

        internal AbsoluteCopySet FindCopySetByKey (string key)
        {
            foreach (AbsoluteCopySet copySet in AbsoluteCopySets) {
                // Ids are compared with ordinal, case-sensitive string equality, unlike the name
                // lookups.
                if (copySet.Id == key) {
                    return copySet;
                }
            }
            return null;
        }

        internal ReminderNode FindEntryByName (string name)
        {
            foreach (ReminderNode node in FlatEntries ()) {
                // GetTargetId is compared to the name with ordinal equality, and FlatEntries sets
                // the search order.
                if (node.GetTargetId () == name) {
                    return node;
                }
            }
            return null;
        }

        internal CopySetLink FindResourceById (string id)
        {
            CopySetLink result = null;
            // The break leaves only the inner loop, so the search goes on through later groups. If
            // links in several groups share the id, the one from the last such group is returned.
            foreach (CopyGroup group in CopyGroups) {
                foreach (CopySetLink link in group.Links) {
                    if (link.Id == id) {
                        result = link;
                        break;
                    }
                }
            }
            return result;
        }

        internal CopyGroup FindGroupByName (string name)
        {
            foreach (CopyGroup group in CopyGroups) {
                if (CopyNodeBase.NamesEqual (group.Name, name)) {
                    return group;
                }
            }
            return null;
        }

        internal ReminderNode FindEntry (string name)
        {
            ReminderNode result = null;
            // Groups are searched before copy sets. When a group and a copy set share a name, the
            // group is the one returned.
            var group = FindGroupByName (name);
            if (group != null) {
                result = new ReminderNode (group);
            } else {
                var copySet = FindCopySetByName (name);
                if (copySet != null) {
                    result = new ReminderNode (copySet);
                }
            }
            return result;
        }

        internal string MakeUniqueName (string name)
        {
            var text = name;
            var num = 0;
            // The first candidate is the name itself, and digits are then appended straight to it.
            // For example, if "Job" and "Job1" are taken and "Job2" is free, the loop returns
            // "Job2".
            while (FindEntry (text) != null) {
                num++;
                text = name+num.ToString ();
            }
            return text;
        }

        internal string MakeUniqueCopyName (string name)
        {
            var baseName = name.Trim ();
            var num = 0;
            // When the trimmed name ends with the string-table suffix, the text between the last
            // '(' and the final character is read as a number. Substring(open+1, Length-open-2)
            // drops exactly one trailing character. For length 9 with '(' at index 6, it reads the
            // single character at index 7.
            if (baseName.EndsWith (StringTable.GetString558 ())) {
                var openParenIndex = baseName.LastIndexOf ('(');
                if (openParenIndex > -1 &&
                    int
                       .TryParse (
                            baseName.Substring (
                                 openParenIndex+1,
                                 baseName.Length-openParenIndex-2),
                            out num)) {
                    // The base name is cut only when the number parses, and num keeps the parsed
                    // value, so the next candidate counts on from it. If parsing fails, TryParse
                    // sets num to 0 and the full name stays as the base.
                    baseName = baseName.Substring (
                        0,
                        openParenIndex);
                }
            }
            // A name that was only the numbered suffix, or only blanks, is left empty after the
            // cut, so a default base from the string table takes its place.
            if (TextHelper.IsNullOrEmpty (baseName)) {
                baseName = StringTable.GetString729 ();
            }
            // The unchanged input is tried first. A free name comes back as it was, and a numbered
            // candidate is built only after a clash, using the pre-increment ++num.
            var candidate = name;
            while (FindEntry (candidate) != null) {
                candidate =
                    baseName
                    +string
                       .Format (
                            StringTable.GetString730 (),
                            ++num);
            }
            return candidate;
        }

        internal bool IsNameTaken (string name)
        {
            return FindEntry (name) != null;
        }

        internal void RemoveLinksTo (AbsoluteCopySet copySet)
        {
            foreach (CopyGroup group in CopyGroups) {
                // Matching links are collected first and removed in a second loop. Removing from
                // group.Links while a foreach runs over it would throw InvalidOperationException.
                var list = new List<CopySetLink> ();
                foreach (CopySetLink link in group.Links) {
                    if (link.CopySetId == copySet.Id) {
                        list.Add (link);
                    }
                }
                foreach (CopySetLink item in list) {
                    group.Links.Remove (item);
                }
            }
        }

        internal void AddSystemDirectoryEntry ()
        {
            lock (Entries) {
                // Only an empty register gets this default entry, so reloading a saved register
                // never adds a second system-drive item.
                if (Entries.Count == 0) {
                    // The system directory is normalized, has its trailing backslash removed and
                    // is upper-cased. It is then compared with a string-table format filled with
                    // each known drive's letter, and the first drive that matches becomes a
                    // ChildCopyItem.
                    var text = Utilities.NormalizePath (
                             Environment.SystemDirectory)
                              .TrimEnd (
                                   new char[] {
                                       '\\'
                                   })
                              .ToUpperInvariant ();
                    if (!TextHelper.IsNullOrEmpty (text)) {
                        foreach (CopySetRecord record in CopySetStore.Drives) {
                            if (text==
                                string
                                   .Format (
                                        StringTable.GetString450 (),
                                        record.DriveLetter ())) {
                                var child = new ChildCopyItem ();
                                child.SubPath = record.SubPath;
                                child.MountLetter = record.DriveLetter ();
                                child.VolumeId = record.VolumeId;
                                child.VolumeName = record.VolumeName;
                                child.IsAvailable = true;
                                // A creation time that cannot be read is ignored and left at its
                                // default, so the entry is still added.
                                try {
                                    child.CreationTime = File
                                            .GetCreationTime (
                                                 child.FullPath ());
                                } catch (Exception) {
                                }
                                child.AddedTime = DateTime.Now;
                                AddEntry (child);
                                // Returns from inside the lock after the first match, so at most
                                // one entry is added per call.
                                return;
                            }
                        }
                    }
                }
            }
        }

        internal void RefreshStates ()
        {
            // Loops over a snapshot from AllItems, so Refresh runs outside the Entries lock and
            // the list can change meanwhile without breaking the loop.
            foreach (var item in AllItems ()) {
                if (item is AutoEntry ||
                    item is
                    DriveItem) {
                    item.Refresh (false);
                }
            }
        }

        /// <summary>
        /// Replaces the lists with new sorted lists, so references to the old lists held elsewhere
        /// stop seeing the order. Each link needs a resolved copy set here, or CopySet.Name
        /// fails.
        /// </summary>
        internal void SortGroups ()
        {
            CopyGroups =
                CopyGroups.OrderBy (
                         group => group.Name)
                   .ToList ();
            foreach (CopyGroup group in CopyGroups) {
                group.Links =
                    group.Links.OrderBy (
                           link => link.CopySet.Name)
                      .ToList ();
            }
        }

        internal void SortCopySets ()
        {
            // Like SortGroups, this assigns a new list, so code still holding the old
            // AbsoluteCopySets list keeps the old order.
            AbsoluteCopySets =
                AbsoluteCopySets.OrderBy (
                        copySet => copySet.Name)
                   .ToList ();
            foreach (AbsoluteCopySet copySet in AbsoluteCopySets) {
                SortChildren (copySet);
            }
        }

        static void SortChildren (CopySet copySet)
        {
            // Children are ordered by source directory at every depth. The foreach casts each
            // child to RelativeCopySet for the recursive call.
            copySet.Children =
                copySet.Children.OrderBy (
                      child => child.GetSourceDirectory ())
                 .ToList ();
            foreach (RelativeCopySet relativeCopySet in copySet.Children) {
                SortChildren (relativeCopySet);
            }
        }

        internal void AddEntry (CopyItem item)
        {
            lock (Entries) {
                Entries.Add (item);
            }
        }

        internal bool RemoveEntry (CopyItem item)
        {
            var result = true;
            lock (Entries) {
                // List.Remove removes only the first equal item and returns false when none is
                // found. Only a real removal writes a log line.
                result = Entries.Remove (item);
                if (result) {
                    CopyScheduler
                        .WriteLog (
                             StringTable.GetString731 () +
                             item.ToolTip ()
                             .ToLower ()
                             + StringTable.GetString520 () +
                             item.DisplayName ()
                             + StringTable.GetString158 ());
                }
            }
            return result;
        }

        internal void ReverseEntries ()
        {
            lock (Entries) {
                // AllItems takes the same lock again on this thread. Monitor locks are reentrant,
                // so this does not deadlock, and the copy is made before Clear empties the list.
                var list = AllItems ();
                list.Reverse ();
                Entries.Clear ();
                Entries.AddRange (
                    list);
            }
        }

        internal void SortAllEntries<T0> (Func<CopyItem, T0> keySelector, bool ascending = true)
        {
            lock (Entries) {
                // The sorted copy is made with ToList before Clear. Clear and AddRange then refill
                // the same list object, so references to Entries and the lock on it stay valid,
                // unlike SortGroups which replaces its list.
                var list = (ascending ?
                            Entries.OrderBy (
                                keySelector) :
                            Entries.OrderByDescending (
                                keySelector)).ToList ();
                Entries.Clear ();
                Entries.AddRange (
                    list);
            }
        }

        internal CopyItem OpenEntry (string path, bool includeAll = false)
        {
            try {
                // Trailing backslashes are trimmed so "C:\Data\" and "C:\Data" match the same
                // existing item in FindEntryByFullPath, where the comparison ignores case.
                var text = Utilities.NormalizePath (path);
                text = text.TrimEnd (
                    new char[] { '\\' });
                var existing = FindEntryByFullPath (text);
                if (existing != null) {
                    return existing;
                }
                // A path with a volume separator is taken as drive-based, and its first character
                // is read as the drive letter. A path with no separator is checked only for the
                // leading double separator of a network share.
                if (text.Contains (
                        Path.VolumeSeparatorChar)) {
                    var letter = char.ToUpperInvariant (
                        text [ 0 ]);
                    var record = CopySetStore.Drives.Find (candidate =>
                                             candidate.DriveLetter () ==
                                         letter);
                    if (record ==
                        null &&
                        includeAll) {
                        // Only when includeAll is set does a missing letter cause a fresh drive
                        // scan and a second lookup. Otherwise an unknown letter returns null.
                        record = CopySetStore
                            .RefreshDrives ()
                            .Find (candidate =>
                                       candidate.DriveLetter () ==
                                   letter);
                    }
                    if (record !=
                        null) {
                        if (record.IsFixed ()) {
                            // A fixed drive already in the register is reused through
                            // FindDriveEntry, matched by sub path and volume id and name, so the
                            // same volume is not added twice.
                            var found = FindDriveEntry (record);
                            if (found != null) {
                                return found;
                            }
                            var child = new ChildCopyItem ();
                            child.SubPath = record.SubPath;
                            child.MountLetter = record.DriveLetter ();
                            child.VolumeId = record.VolumeId;
                            child.VolumeName = record.VolumeName;
                            child.IsAvailable = true;
                            child.AddedTime = DateTime.Now;
                            try {
                                child.CreationTime = File
                                        .GetCreationTime (
                                             child.FullPath ());
                            } catch (Exception) {
                            }
                            AddEntry (child);
                            return child;
                        }
                        if (record.IsNetwork ()) {
                            // A network drive becomes a new DriveItem keyed by its letter and root
                            // path, and its creation time is read from the letter text.
                            var drive = new DriveItem ();
                            drive.DriveLetter = record.DriveLetter ();
                            drive.FilePath = record.RootPath;
                            drive.IsAvailable = true;
                            drive.AddedTime = DateTime.Now;
                            try {
                                drive.CreationTime = File
                                        .GetCreationTime (
                                             drive.DriveLetterText ());
                            } catch (Exception) {
                            }
                            AddEntry (drive);
                            return drive;
                        }
                    }
                } else {
                    // Needs more than two characters, starting with two directory separators. A
                    // bare "\\" is skipped and the method returns null.
                    if (text.Length > 2 &&
                        text [ 0 ] ==
                        Path.DirectorySeparatorChar &&
                        text [ 1 ] ==
                        Path.DirectorySeparatorChar) {
                        var share = new ShareItem ();
                        share.FilePath = text;
                        share.AddedTime = DateTime.Now;
                        share.IsNetworkPath = true;
                        // A share is added only when Refresh(true) reports it available. An
                        // unreachable share is dropped and null is returned.
                        share.IsAvailable = share.Refresh (true);
                        if (share.IsAvailable) {
                            try {
                                share.CreationTime = File
                                         .GetCreationTime (
                                              share.ShareKey ());
                            } catch (Exception) {
                            }
                            AddEntry (share);
                            return share;
                        }
                    }
                }
            } catch (Exception) {
            }
            return null;
        }

        internal void ResolveAllPaths ()
        {
            // Copy sets are resolved before groups. Each rooted path is turned into a register
            // item and cut to a path relative to that item.
            AbsoluteCopySets.ForEach (copySet => ResolveCopySetPath (copySet));
            CopyGroups.ForEach (group => ResolveGroupPaths (group));
        }

        internal void ResolveCopySetPath (AbsoluteCopySet copySet, bool includeAll = false)
        {
            // Only rooted paths are changed, so running this again on a path already made relative
            // has no effect. When no item is found, the item is set to null and the path stays
            // rooted.
            if (Path.IsPathRooted (copySet.SourcePath)) {
                copySet.SetSourceItem (OpenEntry (copySet.SourcePath, includeAll));
                if (copySet.GetSourceItem () != null) {
                    var text = copySet.GetSourceItem ()
                                .FullPath ()
                                .TrimEnd (
                                     new char[] {
                                         '\\'
                                     });
                    // The item's full path without its trailing backslash is the prefix to remove.
                    // For example, "C:\Data\Docs" with an item whose full path is "C:\" gives
                    // prefix "C:" (length 2). Substring(2) is "\Data\Docs", and trimming
                    // backslashes leaves "Data\Docs".
                    copySet.SourcePath = copySet.SourcePath.Substring (
                                   text
                                      .Length)
                                  .Trim (
                                       new char[] {
                                           '\\'
                                       });
                }
            }
            if (Path.IsPathRooted (copySet.TargetPath)) {
                copySet.SetTargetItem (OpenEntry (copySet.TargetPath, includeAll));
                if (copySet.GetTargetItem () != null) {
                    var text2 = copySet.GetTargetItem ()
                                 .FullPath ()
                                 .TrimEnd (
                                      new char[] {
                                          '\\'
                                      });
                    // Same cut for the target. It assumes TargetPath starts with the item's full
                    // path, which holds when OpenEntry found the item from that path.
                    copySet.TargetPath = copySet.TargetPath.Substring (
                                   text2
                                      .Length)
                                  .Trim (
                                       new char[] {
                                           '\\'
                                       });
                }
            }
        }

        internal void ResolveGroupPaths (CopyGroup group)
        {
            foreach (CopySetLink link in group.Links) {
                // Passes false, so during a bulk resolve an unknown drive letter never triggers a
                // drive rescan.
                ResolveResourcePath (
                    link,
                    false);
            }
        }

        internal void ResolveResourcePath (CopySetLink link, bool includeAll = false)
        {
            // Unlike ResolveCopySetPath, empty paths are checked first, so a link with no source
            // or no target keeps its current item.
            if (!TextHelper.IsNullOrEmpty (link.SourcePath) &&
                Path.IsPathRooted (
                    link.SourcePath)) {
                link.SetSourceItem (OpenEntry (
                          link.SourcePath,
                          includeAll));
                if (link.GetSourceItem () !=
                    null) {
                    var text =
                        link.GetSourceItem ()
                         .FullPath ()
                         .TrimEnd (
                              new char[] {
                                  '\\'
                              });
                    // Same prefix cut as for copy sets. For example, "\\srv\share\in" with a share
                    // item at "\\srv\share" becomes "in".
                    link.SourcePath =
                        link.SourcePath.Substring (
                              text
                                 .Length)
                         .Trim (
                              new char[] {
                                  '\\'
                              });
                }
            }
            if (!TextHelper.IsNullOrEmpty (link.TargetPath) &&
                Path.IsPathRooted (
                    link.TargetPath)) {
                link.SetTargetItem (OpenEntry (
                          link.TargetPath,
                          includeAll));
                if (link.GetTargetItem () !=
                    null) {
                    var text2 =
                        link.GetTargetItem ()
                         .FullPath ()
                         .TrimEnd (
                              new char[] {
                                  '\\'
                              });
                    link.TargetPath =
                        link.TargetPath.Substring (
                              text2
                                 .Length)
                         .Trim (
                              new char[] {
                                  '\\'
                              });
                }
            }
        }

        internal CopyItem FindEntryByPath (string key)
        {
            lock (Entries) {
                // Key() is compared with ordinal equality. The first match wins, and null comes
                // back when nothing matches.
                return Entries.Find (item =>
                                     item.Key () ==
                                 key);
            }
        }

        internal CopyItem GetOrCreateEntry (CopySetRecord record)
        {
            // Only looks things up and never creates an item. A match on sub path plus volume is
            // tried first, then a match on volume id and name alone. It returns null when neither
            // matches.
            CopyItem item = FindDriveEntry (
                record);
            if (item ==
                null) {
                item = FindFileEntry (
                    record);
            }
            return item;
        }

        internal FileItem FindFileEntry (CopySetRecord record)
        {
            if (record == null) {
                return null;
            }
            lock (Entries) {
                foreach (CopyItem item in Entries) {
                    FileItem file;
                    if ((file = item as FileItem) !=
                        null) {
                        // Both volume id and volume name must match exactly, and the first
                        // FileItem in register order is returned.
                        if (file.VolumeId ==
                            record.VolumeId &&
                            file.VolumeName ==
                            record.VolumeName) {
                            return file;
                        }
                    }
                }
            }
            return null;
        }

        internal ChildCopyItem FindDriveEntry (CopySetRecord record)
        {
            if (record == null) {
                return null;
            }
            lock (Entries) {
                foreach (CopyItem item in Entries) {
                    ChildCopyItem child;
                    if ((child = item as ChildCopyItem) !=
                        null) {
                        // All three fields must match. Two ChildCopyItems on the same volume with
                        // different sub paths count as different entries.
                        if (child.SubPath ==
                            record.SubPath &&
                            child.VolumeId ==
                            record.VolumeId &&
                            child.VolumeName ==
                            record.VolumeName) {
                            return child;
                        }
                    }
                }
            }
            return null;
        }

        internal DriveItem FindProgramEntry (CopySetRecord record)
        {
            if (record == null) {
                return null;
            }
            lock (Entries) {
                foreach (CopyItem item in Entries) {
                    DriveItem drive;
                    if ((drive = item as DriveItem) !=
                        null) {
                        // The letter must match exactly, and the root path is compared ignoring
                        // case.
                        if (drive.DriveLetter ==
                            record.DriveLetter () &&
                            string
                               .Compare (
                                    drive.FilePath,
                                    record.RootPath,
                                    true) ==
                            0) {
                            return drive;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Stores the first character of the proposed text as the drive's letter. It fails when
        /// that is not a letter or when another drive entry already has it.
        /// </summary>
        internal bool StoreAsProposedDriveLetter (DriveItem drive, string proposed)
        {
            var text = proposed.Trim ();
            if (text.Length == 0 || !char.IsLetter (text [ 0 ])) {
                return false;
            }
            var letter = char.ToUpperInvariant (text [ 0 ]);
            // The duplicate check and the assignment share one lock on Entries, so another locked
            // change to Entries cannot fit between them. The drive being edited is skipped, so
            // keeping its own letter succeeds.
            lock (Entries) {
                foreach (CopyItem item in Entries) {
                    DriveItem other;
                    if ((other = item as DriveItem) != null &&
                        other != drive &&
                        other.DriveLetter == letter) {
                        return false;
                    }
                }
                drive.DriveLetter = letter;
            }
            return true;
        }

        internal CopyItem FindEntryByDisplayName (string name)
        {
            lock (Entries) {
                foreach (CopyItem item in Entries) {
                    // Display names are compared ignoring case, so "Backup" and "BACKUP" count as
                    // the same name.
                    if (string
                       .Compare (
                            item.DisplayName (),
                            name,
                            true) ==
                        0) {
                        return item;
                    }
                }
            }
            return null;
        }

        internal bool IsNameAvailable (CopyItem item, string name)
        {
            // A blank or whitespace name is never available. Otherwise the name is taken when
            // another entry uses it, and when item is null any entry with that name blocks it.
            var available = !TextHelper.IsNullOrWhiteSpace (name);
            if (available) {
                var existing = FindEntryByDisplayName (name);
                if (existing != null &&
                    (item == null ||
                    existing !=
                    item)) {
                    available = false;
                }
            }
            return available;
        }

        internal bool ValidateName (CopyItem item, string name)
        {
            // An empty trimmed name falls back to the item's DisplayPath, so clearing a name is
            // valid when that path is not taken by another entry.
            var text = name.Trim ();
            if (TextHelper.IsNullOrEmpty (text) &&
                item != null) {
                text = item.DisplayPath ();
            }
            return !TextHelper.IsNullOrWhiteSpace (text) &&
                   IsNameAvailable (
                       item,
                       text);
        }

        internal CopyItem FindEntryByFullPath (string path)
        {
            // Both sides lose trailing backslashes and are compared ignoring case. For example,
            // "c:\data\" matches an item whose full path is "C:\Data".
            path = path.TrimEnd (
                new char[] { '\\' });
            lock (Entries) {
                foreach (CopyItem item in Entries) {
                    if (string
                       .Compare (
                            item.FullPath ()
                            .TrimEnd (
                                 new char[] {
                                     '\\'
                                 }),
                            path,
                            true) ==
                        0) {
                        return item;
                    }
                }
            }
            return null;
        }

        internal ShareItem FindDirectoryEntry (string path)
        {
            if (TextHelper.IsNullOrWhiteSpace (path)) {
                return null;
            }
            // Only ShareItems are checked, by lower-cased FilePath against the lower-cased input
            // without trailing backslashes. Null or blank input returns null before any lookup.
            var target = path.TrimEnd (
                                new char[] {
                                    '\\'
                                })
                            .ToLower ();
            lock (Entries) {
                foreach (CopyItem item in Entries) {
                    ShareItem share;
                    if ((share = item as ShareItem) !=
                        null &&
                        share.FilePath.ToLower () ==
                        target) {
                        return share;
                    }
                }
            }
            return null;
        }

        internal void EnableDirectoryEntries ()
        {
            // Refreshes shares from a snapshot, so Refresh(true) runs outside the Entries lock.
            foreach (var item in AllItems ()) {
                ShareItem share;
                if ((share = item as ShareItem) != null) {
                    share.Refresh (true);
                }
            }
        }

        internal void DisableDirectoryEntries ()
        {
            // The drive list is rescanned before the shares are refreshed. Here Refresh(false)
            // runs while the Entries lock is held.
            CopySetStore.RefreshDrives ();
            lock (Entries) {
                foreach (CopyItem item in Entries) {
                    if (item is ShareItem) {
                        item.Refresh (false);
                    }
                }
            }
        }

        internal void CheckTimeDifferences (PathTimeCheck check = null)
        {
            // With no argument, every item in a snapshot that is a PathTimeCheck is checked
            // through a recursive call with that item. With an argument, only that item is
            // checked.
            if (check ==
                null) {
                foreach (CopyItem item in AllItems ()) {
                    PathTimeCheck itemCheck;
                    if ((itemCheck = item as PathTimeCheck) != null) {
                        CheckTimeDifferences (itemCheck);
                    }
                }
            } else {
                check.CheckTimeDifference (
                    true,
                    false);
            }
        }

        internal bool IsReferencedByAnyEntry (CopyItem item)
        {
            foreach (AbsoluteCopySet copySet in AbsoluteCopySets) {
                // Items are compared with IsSameItem, and each link's source and target are
                // checked with a null guard, so unbound sets and links are skipped.
                if ((copySet.GetSourceItem ()
                     != null &&
                     copySet.GetSourceItem ()
                      .IsSameItem (item)) ||
                    (copySet.GetTargetItem ()
                     != null &&
                     copySet.GetTargetItem ()
                      .IsSameItem (item))) {
                    return true;
                }
            }
            foreach (CopyGroup group in CopyGroups) {
                foreach (CopySetLink link in group.Links) {
                    if ((link.GetSourceItem () != null &&
                         link.GetSourceItem ()
                          .IsSameItem (item)) ||
                        (link.GetTargetItem () !=
                         null &&
                         link.GetTargetItem ()
                          .IsSameItem (item))) {
                        return true;
                    }
                }
            }
            return false;
        }

        internal List<string> GetReferencingNames (CopyItem item)
        {
            var list = new List<string> ();
            foreach (AbsoluteCopySet copySet in AbsoluteCopySets) {
                var text = string.Empty;
                // Compares with the == operator rather than IsSameItem, and the source is checked
                // before the target. A copy set whose source and target are both the item is
                // listed once, under the source label.
                if (copySet.GetSourceItem () == item) {
                    text = StringTable.GetString732 ();
                } else {
                    if (copySet.GetTargetItem () == item) {
                        text = StringTable.GetString733 ();
                    }
                }
                if (!TextHelper.IsNullOrEmpty (text)) {
                    list.Add (
                        string
                           .Concat (
                                StringTable.GetString734 (),
                                text,
                                StringTable.GetString735 (),
                                copySet.Name));
                }
            }
            foreach (CopyGroup group in CopyGroups) {
                foreach (CopySetLink link in group.Links) {
                    var text2 = string.Empty;
                    if (link.GetSourceItem () ==
                        item) {
                        text2 =
                            StringTable.GetString732 ();
                    } else {
                        if (link.GetTargetItem () ==
                            item) {
                            text2 =
                                StringTable.GetString733 ();
                        }
                    }
                    // Link lines start with a different string-table prefix than copy-set lines,
                    // and they end with the link's display name instead of a set name.
                    if (!TextHelper.IsNullOrEmpty (text2)) {
                        list.Add (
                            string
                               .Concat (
                                    StringTable.GetString736 (),
                                    text2,
                                    StringTable.GetString735 (),
                                    link.DisplayName ()));
                    }
                }
            }
            return list;
        }

        internal CopyGroup2 FindCredentialFor (string path)
        {
            CopyGroup2 result = null;
            var num = 0;
            lock (Credentials) {
                foreach (CopyGroup2 credential in Credentials) {
                    var prefix = credential.Prefix;
                    // The longest matching prefix wins, compared ignoring case in the current
                    // culture. For example, with prefixes "\\srv" and "\\srv\share" and the path
                    // "\\srv\share\x", the second (longer) one is chosen.
                    if (path.StartsWith (
                            prefix,
                            true,
                            CultureInfo.CurrentCulture) &&
                        num <
                        prefix.Length) {
                        num = prefix.Length;
                        // The result is a new object rebuilt from Serialize(), so the caller gets
                        // a separate instance rather than the one stored in Credentials.
                        result = new CopyGroup2 (
                            credential.Serialize ());
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Prefixes are compared case-insensitively, so prefixes that differ only in case count as
        /// duplicates for AddCredential and RemoveCredential.
        /// </summary>
        internal CopyGroup2 FindCredentialByPrefix (string prefix)
        {
            lock (Credentials) {
                foreach (CopyGroup2 credential in Credentials) {
                    if (string
                       .Compare (
                            credential.Prefix,
                            prefix,
                            true) ==
                        0) {
                        return credential;
                    }
                }
            }
            return null;
        }

        internal bool AddCredential (CopyGroup2 credential)
        {
            var added = false;
            lock (Credentials) {
                // This runs under the lock on Credentials, and FindCredentialByPrefix takes the same
                // lock again on the same thread. That is allowed because Monitor locks are
                // reentrant. The lookup and the add happen in one locked step, so two callers
                // cannot both add the same prefix.
                if (FindCredentialByPrefix (
                        credential.Prefix) ==
                    null) {
                    Credentials.Add (credential);
                    added = true;
                }
            }
            return added;
        }

        internal bool RemoveCredential (string prefix)
        {
            var removed = false;
            lock (Credentials) {
                // The search and the removal share one lock, so the credential found is the one
                // removed. Only the first prefix that matches ignoring case is removed.
                var credential = FindCredentialByPrefix (
                    prefix);
                if (credential != null) {
                    Credentials.Remove (credential);
                    removed = true;
                }
            }
            return removed;
        }

        /// <summary>
        /// Replaced by SortCopySets, so code should read this field again after a sort instead of
        /// keeping the old list.
        /// </summary>
        internal List<AbsoluteCopySet> AbsoluteCopySets = new List<AbsoluteCopySet> ();

        /// <summary>
        /// Replaced by SortGroups in the same way as AbsoluteCopySets.
        /// </summary>
        internal List<CopyGroup> CopyGroups = new List<CopyGroup> ();

        /// <summary>
        /// Shared item register and lock object for every method above that reads or changes items
        /// under a lock.
        /// </summary>
        internal List<CopyItem> Entries = new List<CopyItem> ();

        /// <summary>
        /// Guarded by locking the list itself in the credential methods, and AddFromSpec adds to
        /// it.
        /// </summary>
        internal List<CopyGroup2> Credentials = new List<CopyGroup2> ();

        internal RelativeTracker Tracker = new RelativeTracker ();

        /// <summary>
        /// The id of the copy set chosen last in the copy set picker.
        /// </summary>
        internal string LastAbsoluteScheduleGroup = string.Empty;
    }
}
