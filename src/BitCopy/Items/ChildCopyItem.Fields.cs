namespace BitCopy.Items
{
	using Support;
	using App.Binding;

	/// <summary>
	/// A volume of this machine, or a file or folder on one, found by its mount folder and volume id.
	/// </summary>
	partial class ChildCopyItem
	{
		internal bool IsFile;

		/// <summary>
		/// The folder the volume is mounted on; empty for the root of a lettered volume.
		/// </summary>
		internal string SubPath;

		/// <summary>
		/// The volume sits inside another one, whose index is ParentIndex.
		/// </summary>
		internal bool IsNested;

		internal int ParentIndex;

		/// <summary>
		/// The letter is not matched on import, as it changes from machine to machine.
		/// </summary>
		internal bool IgnoresLetter;

		/// <summary>
		/// Holds the program itself; shown with the removable drive icon.
		/// </summary>
		internal bool IsProgramStore;

		internal override string FullPath() => TextHelper.IsNullOrEmpty(SubPath) ? DriveLetterText() : SubPath;
	}
}
