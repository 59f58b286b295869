/*
 * Turns a file filter usage into its localized label from StringTable for display.
 */
using BitCopy;
using Localization;

namespace Support
{
    internal static class FileFilterExtensions
    {
        internal static string GetFileFilterLabel( this CopySet.FileFilterUsage usage )
        {
            switch( usage )
            {
                case CopySet.FileFilterUsage.UseParent:
                    return StringTable.UseParent;
                case CopySet.FileFilterUsage.ReplaceParent:
                    return StringTable.ReplaceParent;
                case CopySet.FileFilterUsage.AndParent:
                    return StringTable.AndParent;
                case CopySet.FileFilterUsage.OrParent:
                    return StringTable.OrParent;
                case CopySet.FileFilterUsage.None:
                    // Unlike the copy mode labels, None has its own text here; only unlisted
                    // values return an empty string.
                    return StringTable.None;
                default:
                    return string.Empty;
            }
        }
    }
}
