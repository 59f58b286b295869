/*
 * Groups small support enums and fixed UI texts. These cover pending operations on a file, kinds
 * of item source, and labels and descriptions for the optional copy-set columns. CopyColumn's
 * first twelve values name display columns, and its later values reuse the same enum for token
 * kinds.
 */
namespace Support
{
	enum PendingOperation : int
	{
		None = 0,
		Copy = 1,
		Delete = 2,
		Rename = 3,
		Move = 4,
		Verify = 5
	}
	enum ItemSourceKind : int
	{
		File = 0,
		Child = 1,
		Drive = 2,
		Share = 3,
		Added = 4,
		Removed = 5,
		Recycle = 6
	}

	/// <summary>
	/// Each column label has a matching description constant in nearly the same order, for example
	/// ProgressLabel with ProgressDescription. The last two descriptions have no label.
	/// </summary>
	static class CopyColumnTexts
	{
		internal const string NextCopyLabel = "Next copy";
		internal const string ManualCopyModeLabel = "Manual copy mode";
		internal const string ProgressLabel = "Progress";
		internal const string LastCopiedFileCountLabel = "Last copied file count";
		internal const string LastCopiedFileSizeLabel = "Last copied file size";
		internal const string FilterUsageLabel = "Filter usage";
		internal const string FileFilterLabel = "File filter";
		internal const string NextCopyDescription = "Date/Time of next scheduled copy for this copy set.";
		internal const string ManualCopyModeDescription = "Copy mode to use for a manual (not scheduled) copy run.";
		internal const string ProgressDescription = "Shows completion percentage of the copy.";
		internal const string FileCountDescription = "Number of files last copied, for this copy set and all children.";
		internal const string FileSizeDescription = "Total size of files last copied, for this copy set and all children.";
		internal const string FilterUsageDescription = "How is the file filter of the parent combined with this child copy set filter?";
		internal const string FileFilterDescription = "Filter expression used for source file selection.";
		internal const string SourceDriveTypeDescription = "Source drive type.";
		internal const string DriveDoubleClickDescription = "Double-click to edit this drive.";
	}

	/// <summary>
	/// ManualCopyMode is 5 here but the 1 &lt;&lt; 6 bit in CopyWrapperColumns, and NextCopy is 4
	/// here but bit 1 &lt;&lt; 0. Converting between the two enums therefore needs an explicit
	/// mapping, not a shift.
	/// </summary>
	enum CopyColumn : int
	{
		Name = 0,
		Source = 1,
		Target = 2,
		SourceType = 3,
		NextCopy = 4,
		ManualCopyMode = 5,
		Progress = 6,
		FileCount = 7,
		FileSize = 8,
		FilterUsage = 9,
		Filter = 10,
		Status = 11,
		// From 12 on: the kinds of FormulaParser's tokens.
		Plus = 12,
		Minus = 13,
		Multiply = 14,
		Divide = 15,
		OpenParenthesis = 16,
		CloseParenthesis = 17,
		Equal = 18,
		NotEqual = 19,
		LessThan = 20,
		GreaterThan = 21,
		Number = 22,
		Reference = 23
	}
}
