namespace BitCopy.Items
{
	/// <summary>
	/// A network share mapped to a drive letter.
	/// </summary>
	partial class DriveItem
	{
		private const string HideKey = "hide";

		/// <summary>
		/// 0 means no letter is set.
		/// </summary>
		internal char DriveLetter;

		/// <summary>
		/// Keeps the drive out of the file explorer.
		/// </summary>
		internal bool Hide;

		/// <summary>
		/// The system error code of the last connection attempt; 0 when it succeeded.
		/// </summary>
		internal int LastError;
	}
}
