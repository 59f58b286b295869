using Localization;

namespace BitCopy {
	/// <summary>Shared pieces of the program's secondary windows.</summary>
	internal static class CommonControls {
		/// <summary>The texts those windows show.</summary>
		internal static class Resources {
			/// <summary>Title of the activity log window.</summary>
			internal static string HistoryFormText => StringTable.HistoryFormText();
		}
	}
}
