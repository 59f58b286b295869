/*
 * Merges an imported project, held in currentProject, into the open project at
 * ProjectContext.Current, then may run an import script and report a summary. Configure stores the
 * imported project and the script settings, then calls Start. Execute registers a script message
 * handler, runs MergeAll, runs the script, reports the result and unregisters the handler.
 * MergeAll merges references, items, copy sets and folders in that order. Conflicting copy sets
 * and folders are settled through ConflictResolver; an "apply to all" answer is reused for the
 * rest of that one loop.
 */
using System;
using System.Collections.Generic;
using BitCopy;
using FileSearch;
using Projects;
using MessageTexts = AppResources.MessageTexts;

namespace Importing
{
    class ImportSession : ImportBase
    {
		private Project currentProject;
		private string scriptPath = string.Empty;
		private bool runScript = true;

		/// <summary>
		/// Called with the imported candidate first and the existing one second. Update picks the
		/// option, and ApplyToAll makes that option stick for the later conflicts of the same kind.
		/// When this is null, every conflict takes UseImported.
		/// </summary>
		internal Func<ConflictCandidate, ConflictCandidate, ConflictDecision> ConflictResolver;

		internal void Configure(Project project, bool runImportScript, string importScriptPath) {
			currentProject = project;
			runScript = runImportScript;
			scriptPath = importScriptPath;
			Start();
		}

		/// <summary>
		/// Does anything only when IsPortable is true. It then asks the project to resolve the
		/// MappingId of each link in each of its folders. MergeAll passes the current project, so
		/// links just added by the import are covered too.
		/// </summary>
		private void ResolveLinkMappings(Project project) {
			if (ProjectContext.IsPortable()) {
				foreach (ItemFolder folder in project.Folders) {
					foreach (ItemLink link in folder.Links) {
						project.ResolveMapping(link.MappingId);
					}
				}
			}
		}

		/// <summary>
		/// Items are merged before copy sets and folders. ReplaceItem must repoint the imported
		/// sets and links at existing items before those sets and links move into the current
		/// project.
		/// </summary>
		private void MergeAll() {
			MergeReferences();
			foreach (ProjectItem item in currentProject.Items) {
				MergeItem(item);
			}
			MergeCopySets();
			MergeSyncLinks();
			ResolveLinkMappings(ProjectContext.Current);
		}

		/// <summary>
		/// Matches by reference identity, so only imported copy sets and links that hold this exact
		/// imported object are repointed. Objects in the current project are left untouched.
		/// </summary>
		private void ReplaceItem(ProjectItem imported, ProjectItem existing) {
			foreach (AbsoluteCopySet set in currentProject.CopySets) {
				if (ReferenceEquals(set.GetSource(), imported)) {
					set.SetSource(existing);
				}
				if (ReferenceEquals(set.GetTarget(), imported)) {
					set.SetTarget(existing);
				}
			}
			foreach (ItemFolder folder in currentProject.Folders) {
				foreach (ItemLink link in folder.Links) {
					if (ReferenceEquals(link.GetLocal(), imported)) {
						link.SetLocal(existing);
					}
					if (ReferenceEquals(link.GetRemote(), imported)) {
						link.SetRemote(existing);
					}
				}
			}
		}

		/// <summary>
		/// Looks for a match by GetKey, then by FindEquivalent. After that, for a NamedItem that
		/// does not ignore its letter, it compares letters case-insensitively with other such
		/// items, so an imported 'd' matches an existing 'D'. A match leads to ReplaceItem.
		/// Otherwise the imported object itself is added to the current list.
		/// </summary>
		private void MergeItem(ProjectItem target) {
			List<ProjectItem> items = ProjectContext.Current.Items;
			ProjectItem existing = items.Find(item => item.GetKey() == target.GetKey());
			if (existing == null) {
				existing = target.FindEquivalent(items);
			}
			bool addNew = false;
			if (existing == null) {
				NamedItem candidate = target as NamedItem;
				if (candidate != null) {
					if (!candidate.IgnoresLetter) {
						existing = items.Find(item => {
							NamedItem named = item as NamedItem;
							return named != null && !named.IgnoresLetter && char.ToUpper(named.Letter) == char.ToUpper(candidate.Letter);
						});
						if (existing == null) {
							// No item uses this letter, so the letter is cleared to '\0' before
							// the item is added.
							candidate.Letter = '\0';
							addNew = true;
						}
					}
					else {
						addNew = true;
					}
				}
				else {
					addNew = true;
				}
			}
			if (addNew) {
				items.Add(target);
				ProjectContext.WriteStatus(MessageTexts.AddedItem() + target.GetName() + MessageTexts.AtLocation() + target.GetLocation() + MessageTexts.MessageSuffix());
				return;
			}
			ReplaceItem(target, existing);
		}

		/// <summary>
		/// Adds only references whose Key is not yet found. An existing reference with the same key
		/// is kept as it is.
		/// </summary>
		private void MergeReferences() {
			Project project = ProjectContext.Current;
			foreach (ReferenceEntry reference in currentProject.References) {
				if (project.FindReference(reference.Key) == null) {
					project.AddReference(reference);
				}
			}
		}

        /// <summary>
        /// Walks the current copy sets and stops at the first one whose MappingId or Description
        /// matches. found is true only for a MappingId match. An earlier set that matches only by
        /// description wins over a later set that matches by id.
        /// </summary>
        AbsoluteCopySet FindMatchesForCopySet(AbsoluteCopySet set, out bool found) {
			AbsoluteCopySet match = null;
            found = false;
            foreach (AbsoluteCopySet current in ProjectContext.Current.CopySets) {
				if (StringMatcher.Equal(current.MappingId, true, set.MappingId)) {
                    found = true;
                    match = current;
                }
				else if (StringMatcher.Equal(current.Description, true, set.Description)) {
					match = current;
				}
				if (match != null)
                    break;
            }
            return match;
        }

		/// <summary>
		/// Uses the same matching rule as FindMatchesForCopySet, with folder Id in place of
		/// MappingId and Name in place of Description.
		/// </summary>
		ItemFolder FindMatchesForSyncSet(ItemFolder set, out bool found) {
			ItemFolder match = null;
			found = false;
			foreach (ItemFolder current in ProjectContext.Current.Folders) {
				if (StringMatcher.Equal(current.Id, true, set.Id)) {
					found = true;
					match = current;
				}
				else if (StringMatcher.Equal(current.Name, true, set.Name)) {
					match = current;
				}
				if (match != null)
					break;
			}
			return match;
		}

        /// <summary>
        /// Does nothing when the two ids match under StringMatcher. Otherwise every imported link
        /// whose MappingId equals the old id exactly is moved to the new id, and its Mapping is set
        /// to null.
        /// </summary>
        void MergeLinkAssignments(string oldMappingId, string newMappingId)
        {
			if (!StringMatcher.Equal(oldMappingId, true, newMappingId)) {
				foreach (ItemFolder folder in currentProject.Folders) {
					foreach (ItemLink link in folder.Links) {
						if (link.MappingId == oldMappingId) {
							link.MappingId = newMappingId;
							link.Mapping = null;
						}
					}
				}
			}
        }

        void MergeCopySets()
        {
			// None means no answer is fixed yet, so each conflict asks the resolver.
			ImportConflictOption applyToAll = ImportConflictOption.None;
			foreach (AbsoluteCopySet set in currentProject.CopySets) {
				bool found;
				AbsoluteCopySet existing = FindMatchesForCopySet(set, out found);
				if (existing != null) {
					ProjectContext.WriteStatus(MessageTexts.CopySetConflict() + set.Description + MessageTexts.ConflictFoundSuffix());
					ImportConflictOption choice = applyToAll;
					if (applyToAll == ImportConflictOption.None) {
						if (ConflictResolver != null) {
							ConflictDecision result = ConflictResolver(new ConflictCandidate(set), new ConflictCandidate(existing));
							choice = result.Update;
							if (result.ApplyToAll) applyToAll = choice;
						}
						else {
							choice = ImportConflictOption.UseImported;
						}
					}

					// Drops the imported set. The imported links that pointed at it now use the
					// existing set's MappingId.
					if (choice == ImportConflictOption.UseExisting) {
						MergeLinkAssignments(set.MappingId, existing.MappingId);
						ProjectContext.WriteStatus(MessageTexts.KeptExistingCopySet() + existing.Description + MessageTexts.KeptExistingCopySetInsteadOf() + set.Description + MessageTexts.MessageSuffix());
					}
					else if (choice == ImportConflictOption.UseImported) {
						// The imported set takes over the existing MappingId, and its links
						// follow. References elsewhere that use that id stay valid once the
						// existing set is detached and removed.
						if (!StringMatcher.Equal(set.MappingId, true, existing.MappingId)) {
							string oldMappingId = set.MappingId;
							set.MappingId = existing.MappingId;
							MergeLinkAssignments(oldMappingId, existing.MappingId);
						}
						existing.Detach();
						ProjectContext.Current.CopySets.Remove(existing);
						AddCopySet(set);
						ProjectContext.WriteStatus(MessageTexts.ReplacedCopySet() + existing.Description + MessageTexts.ReplacedCopySetWith() + set.Description + MessageTexts.MessageSuffix());
					}
					else if (choice == ImportConflictOption.KeepBoth) {
						// Gives the imported set a fresh id and a unique description, and moves
						// its links to the new id, so both sets stay separate.
						string oldMappingId = set.MappingId;
						set.MappingId = ProjectContext.NewId();
						set.Description = ProjectContext.Current.MakeUniqueName(set.Description);
						MergeLinkAssignments(oldMappingId, set.MappingId);
						AddCopySet(set);
						ProjectContext.WriteStatus(MessageTexts.AddedCopySet() + set.Description + MessageTexts.MessageSuffix());
					}
				}
				else {
					AddCopySet(set);
					ProjectContext.WriteStatus(MessageTexts.AddedCopySet() + set.Description + MessageTexts.MessageSuffix());
				}
			}
        }

		/// <summary>
		/// Makes the description unique in the current project before adding the set.
		/// </summary>
		void AddCopySet(AbsoluteCopySet set) {
			set.Description = ProjectContext.Current.MakeUniqueName(set.Description);
			ProjectContext.Current.CopySets.Add(set);
		}

        /// <summary>
        /// Follows the same conflict flow as MergeCopySets. It adds a MergeLinks option that copies
        /// links into the existing folder. UseImported removes the existing folder without
        /// detaching it.
        /// </summary>
        void MergeSyncLinks()
        {
			ImportConflictOption applyToAll = ImportConflictOption.None;
			foreach (ItemFolder set in currentProject.Folders) {
				bool found;
				ItemFolder existing = FindMatchesForSyncSet(set, out found);
				if (existing != null) {
					ProjectContext.WriteStatus(MessageTexts.FolderConflict() + set.Name + MessageTexts.ConflictFoundSuffix());
					ImportConflictOption choice = applyToAll;
					if (applyToAll == ImportConflictOption.None) {
						if (ConflictResolver != null) {
							ConflictDecision result = ConflictResolver(new ConflictCandidate(set), new ConflictCandidate(existing));
							choice = result.Update;
							if (result.ApplyToAll) applyToAll = choice;
						}
						else {
							choice = ImportConflictOption.UseImported;
						}
					}

					if (choice == ImportConflictOption.UseExisting) {
						ProjectContext.WriteStatus(MessageTexts.KeptExistingFolder() + existing.Name + MessageTexts.KeptExistingFolderInsteadOf() + set.Name + MessageTexts.MessageSuffix());
					}
					else if (choice == ImportConflictOption.UseImported) {
						ProjectContext.Current.Folders.Remove(existing);
						AddSyncSet(set);
						ProjectContext.WriteStatus(MessageTexts.ReplacedFolder() + existing.Name + MessageTexts.ReplacedFolderWith() + set.Name + MessageTexts.MessageSuffix());
					}
					else if (choice == ImportConflictOption.KeepBoth) {
						// The new Id separates this folder from the existing one. AddSyncSet makes
						// its name unique.
						set.Id = ProjectContext.NewId();
						AddSyncSet(set);
						ProjectContext.WriteStatus(MessageTexts.AddedFolder() + set.Name + MessageTexts.MessageSuffix());
					}
					else if (choice == ImportConflictOption.MergeLinks) {
						// Only imported links whose Name matches none of the existing folder's
						// links are copied. A label that is already used with the same MappingId
						// is replaced by a unique label.
						foreach (ItemLink link in set.Links) {
							if (existing.Links.Find(l => StringMatcher.Equal(l.Name, true, link.Name)) == null) {
								if (ItemLink.FindByLabel(existing.Links, link.Label, link.MappingId) != null) {
									link.Label = ItemLink.UniqueLabel(existing.Links, link.MappingId);
								}
								existing.Links.Add(link);
								ProjectContext.WriteStatus(MessageTexts.AddedLink() + link.Describe() + MessageTexts.AddedLinkSuffix());
							}
						}
					}
				}
				else {
					AddSyncSet(set);
					ProjectContext.WriteStatus(MessageTexts.AddedFolder() + set.Name + MessageTexts.CountPrefix() + StringMatcher.FormatCount(MessageTexts.FolderLinkCountFormat(), set.Links.Count) + MessageTexts.MessageSuffix());
				}
			}
			// Sorting and refreshing run once, after all folders are merged.
			ProjectContext.Current.SortFolders();
			ProjectContext.Current.RefreshFolders();
			ProjectContext.Current.RefreshLinks();
		}

		void AddSyncSet(ItemFolder set) {
			set.Name = ProjectContext.Current.MakeUniqueName(set.Name);
			ProjectContext.Current.Folders.Add(set);
		}

		/// <summary>
		/// The handler is registered before merging and before the script runs, so script messages
		/// become warnings during the import.
		/// </summary>
		internal override void Execute() {
			ScriptRunner.AddMessageHandler(OnScriptMessage);
			MergeAll();
			int scriptResult = RunImportScript();
			string newLine = Environment.NewLine;
			// The counts come from the imported project's lists. Copy sets and folders kept as
			// "existing" are therefore still counted.
			if (!HasFailed()) {
				int copySetCount = currentProject.CopySets.Count;
				int folderCount = currentProject.Folders.Count;
				int linkCount = 0;
				foreach (ItemFolder folder in currentProject.Folders) {
					linkCount += folder.Links.Count;
				}
				int referenceCount = currentProject.References.Count;
				int itemCount = currentProject.Items.Count;
				string summary = MessageTexts.ImportCompleted() + newLine + MessageTexts.Indent();
				summary += StringMatcher.FormatCount(MessageTexts.CopySetCountFormat(), copySetCount);
				// The folder and link counts appear only when at least one folder was imported.
				if (folderCount > 0) {
					summary = summary + MessageTexts.ListSeparator() + StringMatcher.FormatCount(MessageTexts.FolderCountFormat(), folderCount) + MessageTexts.ListSeparator() + StringMatcher.FormatCount(MessageTexts.TotalLinkCountFormat(), linkCount);
				}
				// The second summary line appears only if items, references or the script result
				// are above zero.
				if (itemCount > 0 || referenceCount > 0 || scriptResult > 0) {
					summary = summary + MessageTexts.ListContinuation() + newLine + MessageTexts.Indent() + StringMatcher.FormatCount(MessageTexts.ItemCountFormat(), itemCount) + MessageTexts.ListSeparator() + StringMatcher.FormatCount(MessageTexts.ReferenceCountFormat(), referenceCount) + MessageTexts.ListSeparator() + StringMatcher.FormatCount(MessageTexts.ScriptResultCountFormat(), scriptResult);
				}
				ReportResult(summary + newLine + MessageTexts.ImportedFrom() + newLine + MessageTexts.Indent() + scriptPath + MessageTexts.MessageSuffix());
			}
			else {
				ReportWarning(MessageTexts.ImportFailed() + newLine + MessageTexts.Indent() + scriptPath + newLine + MessageTexts.ImportFailedSuffix());
			}
			ScriptRunner.RemoveMessageHandler(OnScriptMessage);
		}

		/// <summary>
		/// Returns 0 unless runScript is set and the script has exactly one entry point. In that
		/// case it returns the value of Run. Any exception is turned into a warning that includes
		/// the script path.
		/// </summary>
		private int RunImportScript() {
			int result = 0;
			if (runScript) {
				try {
					ScriptRunner runner = new ScriptRunner(scriptPath, ScriptRunner.ScriptMode.Import);
					if (runner.GetEntryPoints().Count == 1) {
						result = runner.Run(ProjectContext.MainForm, MessageTexts.ImportScriptFunction(), MessageTexts.ImportScriptArgument());
					}
					else {
						ReportWarning(MessageTexts.ScriptEntryPointError());
					}
					runner.Close();
				}
				catch (Exception ex) {
					ReportWarning(MessageTexts.ScriptFailed() + scriptPath + MessageTexts.ScriptFailedReason() + ex.Message);
				}
			}
			return result;
		}

		/// <summary>
		/// Each message from the script is passed on as a warning.
		/// </summary>
		private void OnScriptMessage(object sender, ScriptRunner.ScriptMessageArgs e) {
			ReportWarning(e.GetText());
		}
    }
}
