/*
 * Wraps one of three model objects (a copy set, a copy group or a link) behind one node type, so
 * tree code can query it without knowing which kind it holds. CopyNodeBase keeps the object as a
 * plain reference, and most accessors test its runtime type and hand off to the matching member.
 * When no branch matches, they fall back to an empty string, zero, false or null. CopyNode adds
 * navigation: parents come from a copy set's Parent or a link's Group, and children from a group's
 * Links or a set's Children, each step building a new CopyNode around the model object. Several
 * small EventArgs classes carry a node, copy set or scheduled job, plus one extra value each, to
 * event handlers.
 */
using App.Binding;
using App.Tree;
using BitCopy;
using Localization;
using Support;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Support {
	/// <summary>
	/// Event data pairing a relative copy set with a flag; the constructor fills both through the
	/// same setters a handler could call later to replace them.
	/// </summary>
	internal class CopySetChangedArgs : EventArgs {
		private RelativeCopySet copySet;

		private bool recursive;

		[System.Runtime.CompilerServices.SpecialName]
		internal RelativeCopySet CopySet() {
			return copySet;
		}

		[System.Runtime.CompilerServices.SpecialName]
		internal void CopySet( RelativeCopySet value ) {
			copySet = value;
		}

		[System.Runtime.CompilerServices.SpecialName]
		internal bool Recursive() {
			return recursive;
		}

		[System.Runtime.CompilerServices.SpecialName]
		internal void Recursive( bool value ) {
			recursive = value;
		}

		internal CopySetChangedArgs( RelativeCopySet value, bool value2 ) {
			CopySet( value );
			Recursive( value2 );
		}
	}
}

namespace App.Binding {
	/// <summary>
	/// Event data built on NodeEventArgs: the node goes to the base constructor, while the job and
	/// the kind are stored here.
	/// </summary>
	internal class NodeBinding : NodeEventArgs {
		private ScheduledCopyJob reminder;

		private ItemSourceKind kind;

		[System.Runtime.CompilerServices.SpecialName]
		internal ScheduledCopyJob Reminder() {
			return reminder;
		}

		[System.Runtime.CompilerServices.SpecialName]
		internal void Reminder( ScheduledCopyJob value ) {
			reminder = value;
		}

		[System.Runtime.CompilerServices.SpecialName]
		internal ItemSourceKind Kind() {
			return kind;
		}

		[System.Runtime.CompilerServices.SpecialName]
		internal void Kind( ItemSourceKind value ) {
			kind = value;
		}

		internal NodeBinding( ReminderNode node, ScheduledCopyJob reminder, ItemSourceKind kind )
		:
		base( node ) {
			Reminder( reminder );
			Kind( kind );
		}
	}
}

namespace Support {
	/// <summary>
	/// Holds the wrapped model object typed as object, so every typed accessor below must test and
	/// cast it before use.
	/// </summary>
	internal abstract class CopyNodeBase {
		/// <summary>
		/// In the shown code only the three constructors assign this, so it holds a CopySet,
		/// CopyGroup or CopySetLink, or null if a null argument was passed.
		/// </summary>
		protected object target;

		/// <summary>
		/// Stores the instance as given; each node reads through to it, so changes made via SetEnabled
		/// land on the wrapped object.
		/// </summary>
		protected CopyNodeBase( CopySet value ) {
			target = value;
		}

		protected CopyNodeBase( CopyGroup value ) {
			target = value;
		}

		protected CopyNodeBase( CopySetLink value ) {
			target = value;
		}

		[System.Runtime.CompilerServices.SpecialName]
		internal object GetTarget() {
			return target;
		}

		[System.Runtime.CompilerServices.SpecialName]
		internal string GetTargetId() {
			// Only AbsoluteCopySet is tested here, not CopySet, so a relative copy set yields an
			// empty id.
			var output = string.Empty;

			if ( target is AbsoluteCopySet ) {
				output = ( ( AbsoluteCopySet )target ).Id;
			} else if ( target is CopySetLink ) {
				output = ( ( CopySetLink )target ).Id;
			} else if ( target is CopyGroup ) {
				output = ( ( CopyGroup )target ).Id;
			}

			return output;
		}

		[System.Runtime.CompilerServices.SpecialName]
		internal bool IsCopySet() {
			return ( GetTarget() is CopySet );
		}

		[System.Runtime.CompilerServices.SpecialName]
		internal bool IsLink() {
			return ( GetTarget() is CopySetLink );
		}

		[System.Runtime.CompilerServices.SpecialName]
		internal bool IsGroup() {
			return ( GetTarget() is CopyGroup );
		}

		[System.Runtime.CompilerServices.SpecialName]
		internal bool IsRelativeCopySet() {
			return ( GetTarget() is RelativeCopySet );
		}

		[System.Runtime.CompilerServices.SpecialName]
		internal bool IsAbsoluteCopySet() {
			return ( GetTarget() is AbsoluteCopySet );
		}

		[System.Runtime.CompilerServices.SpecialName]
		internal bool IsEnabled() {
			// Stays false when the target is null or of no listed type.
			var output = false;

			if ( target is CopySet ) {
				output = ( ( CopySet )target ).Enabled;
			} else if ( target is CopyGroup ) {
				output = ( ( CopyGroup )target ).Enabled;
			} else if ( target is CopySetLink ) {
				output = ( ( CopySetLink )target ).Enabled;
			}

			return output;
		}

		[System.Runtime.CompilerServices.SpecialName]
		internal void SetEnabled( bool value ) {
			if ( target is CopySet ) {
				( ( CopySet )target ).Enabled = value;

			} else if ( target is CopyGroup ) {
				( ( CopyGroup )target ).Enabled = value;
			} else if ( target is CopySetLink ) {
				( ( CopySetLink )target ).Enabled = value;
			}
		}

		[System.Runtime.CompilerServices.SpecialName]
		internal string GetKindLabel() {
			// Absolute is tested before relative; a CopySet of neither subtype gets an empty
			// label.
			var output = string.Empty;

			if ( target is AbsoluteCopySet ) {
				output = StringTable.ggv();
			} else if ( target is RelativeCopySet ) {
				output = StringTable.ggw();
			} else if ( target is CopyGroup ) {
				output = StringTable.ggx();
			} else if ( target is CopySetLink ) {
				output = StringTable.ggy();
			}

			return output;
		}

		/// <summary>
		/// The group check runs after the absolute copy set one and overwrites its result if the
		/// target is both. A link's path is its CopySet.Name wrapped between two StringTable strings.
		/// </summary>
		[System.Runtime.CompilerServices.SpecialName]
		internal string GetFullPath() {
			var output = string.Empty;
			// Only an absolute copy set gets a name here; a relative copy set matches no branch
			// below either and returns an empty string.
			var absoluteCopySet = target as AbsoluteCopySet;

			if ( absoluteCopySet != null ) {
				output = absoluteCopySet.Name;
			}

			var copyGroup = target as CopyGroup;

			if ( copyGroup != null ) {
				output = copyGroup.Name;
			} else {
				// The link branch runs only when the target is not a group.
				var copySetLink = target as CopySetLink;

				if ( copySetLink != null ) {
					output = string.Concat( StringTable.ftl(), copySetLink.CopySet.Name, StringTable.GetString142() );
				}
			}

			return output;
		}

		[System.Runtime.CompilerServices.SpecialName]
		internal string GetDisplayPath() {
			var output = string.Empty;
			// Unlike GetFullPath, this tests CopySet itself, so relative copy sets also get a
			// value, taken from DisplayPath.
			var copySet = target as CopySet;

			if ( copySet != null ) {
				output = copySet.DisplayPath;
			} else {
				var copyGroup = target as CopyGroup;

				if ( copyGroup != null ) {
					output = copyGroup.Name;
				} else {
					var copySetLink = target as CopySetLink;

					if ( copySetLink != null ) {
						output = copySetLink.DisplayName();
					}
				}
			}

			return output;
		}

		[System.Runtime.CompilerServices.SpecialName]
		internal CopyItem GetSourceItem() {
			// Only absolute copy sets and links can supply an item; a relative copy set or a group
			// returns null.
			CopyItem output = null;
			var absoluteCopySet = target as AbsoluteCopySet;

			if ( absoluteCopySet != null ) {
				output = absoluteCopySet.GetSourceItem();
			} else {
				var copySetLink = target as CopySetLink;

				if ( copySetLink != null ) {
					output = copySetLink.GetSourceItem();
				}
			}

			return output;
		}

		/// <summary>
		/// For a link this returns GetSourcePath(), the same value GetFullSourcePath returns.
		/// </summary>
		[System.Runtime.CompilerServices.SpecialName]
		internal string GetSourceDirectory() {
			var output = string.Empty;
			var copySet = target as CopySet;

			if ( copySet != null ) {
				output = copySet.GetSourceDirectory();
			} else {
				var copySetLink = target as CopySetLink;

				if ( copySetLink != null ) {
					output = copySetLink.GetSourcePath();
				}
			}

			return output;
		}

		[System.Runtime.CompilerServices.SpecialName]
		internal string GetFullSourcePath() {
			var output = string.Empty;
			var copySet = target as CopySet;

			if ( copySet != null ) {
				output = copySet.FullSourcePath;
			} else {
				var copySetLink = target as CopySetLink;

				if ( copySetLink != null ) {
					output = copySetLink.GetSourcePath();
				}
			}

			return output;
		}

		[System.Runtime.CompilerServices.SpecialName]
		internal string GetSourceRoot() {
			// Copy sets and links each supply their own root; a group returns an empty string.
			// GetTargetRoot below mirrors this.
			var output = string.Empty;
			var copySet = target as CopySet;

			if ( copySet != null ) {
				output = copySet.GetSourceRoot();
			} else {
				var copySetLink = target as CopySetLink;

				if ( copySetLink != null ) {
					output = copySetLink.GetSourceRoot();
				}
			}

			return output;
		}

		[System.Runtime.CompilerServices.SpecialName]
		internal CopyItem GetTargetItem() {
			// Mirrors GetSourceItem: relative copy sets and groups return null.
			CopyItem output = null;
			var absoluteCopySet = target as AbsoluteCopySet;

			if ( absoluteCopySet != null ) {
				output = absoluteCopySet.GetTargetItem();
			} else {
				var copySetLink = target as CopySetLink;

				if ( copySetLink != null ) {
					output = copySetLink.GetTargetItem();
				}
			}

			return output;
		}

		/// <summary>
		/// For a link this returns GetTargetPath(), the same value GetFullTargetPath returns.
		/// </summary>
		[System.Runtime.CompilerServices.SpecialName]
		internal string GetTargetDirectory() {
			var output = string.Empty;
			var copySet = target as CopySet;

			if ( copySet != null ) {
				output = copySet.GetTargetDirectory();
			} else {
				var copySetLink = target as CopySetLink;

				if ( copySetLink != null ) {
					output = copySetLink.GetTargetPath();
				}
			}

			return output;
		}

		[System.Runtime.CompilerServices.SpecialName]
		internal string GetFullTargetPath() {
			var output = string.Empty;
			var copySet = target as CopySet;

			if ( copySet != null ) {
				output = copySet.FullTargetPath;
			} else {
				var copySetLink = target as CopySetLink;

				if ( copySetLink != null ) {
					output = copySetLink.GetTargetPath();
				}
			}

			return output;
		}

		[System.Runtime.CompilerServices.SpecialName]
		internal string GetTargetRoot() {
			var output = string.Empty;
			var copySet = target as CopySet;

			if ( copySet != null ) {
				output = copySet.GetTargetRoot();
			} else {
				var copySetLink = target as CopySetLink;

				if ( copySetLink != null ) {
					output = copySetLink.GetTargetRoot();
				}
			}

			return output;
		}

		[System.Runtime.CompilerServices.SpecialName]
		internal int GetDepth() {
			// Groups and links report depth 0, the same as a copy set whose Depth is 0.
			var output = 0;
			var copySet = target as CopySet;

			if ( copySet != null ) {
				output = copySet.Depth;
			}

			return output;
		}

		/// <summary>
		/// For copy sets this counts direct children only; groups count their Links.
		/// </summary>
		[System.Runtime.CompilerServices.SpecialName]
		internal int GetChildCount() {
			var output = 0;
			var copySet = target as CopySet;

			if ( copySet != null ) {
				// LINQ Count() is used because Children is enumerated rather than indexed; it
				// walks the sequence unless that sequence is a collection.
				output = copySet.Children.Count();
			} else {
				var copyGroup = target as CopyGroup;

				if ( copyGroup != null ) {
					output = copyGroup.Links.Count;
				}
			}

			return output;
		}

		/// <summary>
		/// Starts at 1 so the node counts itself. Copy sets add each child's CountNodes() total,
		/// while a group adds only its direct Links. Example: a group with 3 entries gives 4.
		/// </summary>
		[System.Runtime.CompilerServices.SpecialName]
		internal int CountDescendants() {
			var output = 1;
			var copySet = target as CopySet;

			if ( copySet != null ) {
				// The foreach casts each child to CopySet explicitly, so a child of another type
				// would throw InvalidCastException.
				foreach ( CopySet item in copySet.Children ) {
					output += item.CountNodes;
				}
			} else {
				var copyGroup = target as CopyGroup;

				if ( copyGroup != null ) {
					output += copyGroup.Links.Count;
				}
			}

			return output;
		}
		/// <summary>
		/// Trims both values and compares them ignoring case under the current culture; " Docs" and
		/// "docs " are equal. A null argument throws at Trim.
		/// </summary>
		internal static bool NamesEqual( string value1, string value2 ) {
			
			return ( string.Compare( value1.Trim(), value2.Trim(), true ) == 0 );
		}
		/// <summary>
		/// Accepts only a single path segment: empty names, invalid file or path characters, both
		/// separators, the path list separator and the volume separator are all rejected. The
		/// checks short-circuit left to right, so TextHelper.IsNullOrWhiteSpace sees the value first.
		/// </summary>
		internal static bool IsValidName( string fileName ) {
			// Example: "Backup" passes every check, while "a/b" fails because '/' is an invalid
			// file name character and a separator.
			return ( !( TextHelper.IsNullOrWhiteSpace( fileName ) ) && fileName.Length > 0 &&
				fileName.IndexOfAny( Path.GetInvalidFileNameChars() ) < 0 &&
				fileName.IndexOfAny( Path.GetInvalidPathChars() ) < 0 &&
				!fileName.Contains( Path.AltDirectorySeparatorChar ) &&
				!fileName.Contains( Path.DirectorySeparatorChar ) &&
				!fileName.Contains( Path.PathSeparator ) &&
				!fileName.Contains( Path.VolumeSeparatorChar ) );
		}
	}
}

namespace App.Tree {
	/// <summary>
	/// Adds tree navigation over the wrapped object; nodes are not cached, so two calls return
	/// distinct CopyNode instances for the same model object.
	/// </summary>
	internal class CopyNode : CopyNodeBase {
		[System.Runtime.CompilerServices.SpecialName]
		internal CopyNode GetParent() {
			// A copy set with a null Parent falls through to the link test, which fails, so root
			// copy sets and every group return null.
			var copySet = target as CopySet;

			if ( copySet != null && copySet.Parent != null ) {
				return new CopyNode( copySet.Parent );
			}

			var copySetLink = target as CopySetLink;

			return ( copySetLink != null ) ? new CopyNode( copySetLink.Group ) : null;
		}

		[System.Runtime.CompilerServices.SpecialName]
		internal IEnumerable<CopyNode> GetChildren() {
			// An iterator: nothing runs until it is enumerated, and it reads Links or Children as
			// they are at that moment. Links return nothing further down, since a link node has no
			// children here.
			var copyGroup = target as CopyGroup;

			if ( copyGroup != null ) {
				foreach ( var item in copyGroup.Links ) {
					yield return new CopyNode( item );
				}
			} else {
				var copySet = target as CopySet;

				if ( copySet != null ) {
					foreach ( var item in copySet.Children ) {
						yield return new CopyNode( item );
					}
				}
			}
		}

		[System.Runtime.CompilerServices.SpecialName]
		internal IEnumerable<CopyNode> GetLinkedChildren() {
			// Only groups yield anything; any other target gives an empty sequence.
			var copyGroup = target as CopyGroup;

			if ( copyGroup != null ) {
				foreach ( var item in copyGroup.Links ) {
					yield return new CopyNode( item );
				}
			}
		}

		[System.Runtime.CompilerServices.SpecialName]
		internal CopyNode GetRoot() {
			// Walks up until GetParent returns null; each step calls GetParent twice, building two
			// nodes. Example: a link in a group stops at the group node. The loop ends only if the
			// Parent chain has no cycle.
			var parent = this;

			while ( parent.GetParent() != null ) {
				parent = parent.GetParent();
			}

			return parent;
		}

		internal CopyNode( CopySet value )
		: base( value ) { }

		internal CopyNode( CopyGroup value )
		: base( value ) { }

		internal CopyNode( CopySetLink value )
		: base( value ) { }
	}
}

namespace Support {
	/// <summary>
	/// Event data carrying one node; the constructor stores it through the public setter.
	/// </summary>
	internal class CopyNodeEventArgs : EventArgs {
		private CopyNode node;

		[System.Runtime.CompilerServices.SpecialName]
		internal CopyNode Node() {
			return node;
		}

		[System.Runtime.CompilerServices.SpecialName]
		internal void Node( CopyNode value ) {
			node = value;
		}

		internal CopyNodeEventArgs( CopyNode value ) {
			Node( value );
		}
	}
}

namespace App.Tree {
	/// <summary>
	/// Adds a CopySet.DirectoryType value to the node event data; the constructor passes the node
	/// to the base and stores the type here.
	/// </summary>
	internal class DirectoryEventArgs : CopyNodeEventArgs {
		private CopySet.DirectoryType directoryType;

		[System.Runtime.CompilerServices.SpecialName]
		internal CopySet.DirectoryType DirectoryType() {
			return directoryType;
		}

		[System.Runtime.CompilerServices.SpecialName]
		internal void DirectoryType( CopySet.DirectoryType value ) {
			directoryType = value;
		}

		internal DirectoryEventArgs( CopyNode value, CopySet.DirectoryType value2 )
		:
		base( value ) {
			DirectoryType( value2 );
		}
	}
}
