/*
 * Maps each copy mode to three localized strings from StringTable: a label, a tool tip and a hint.
 * The three methods share one case layout. None, and any value without its own case, falls to the
 * default branch and returns an empty string. A mode added without a case in each method therefore
 * shows no text there.
 */
using BitCopy;
using Localization;

namespace Support
{
    internal static class CopyModeExtensions
    {
        /// <summary>
        /// Label for a mode; for example CopyAll gives StringTable.CopyAll, while None gives an
        /// empty string.
        /// </summary>
        internal static string GetCopyModeLabel( this CopySet.CopyMode mode )
        {
            switch( mode )
            {
                case CopySet.CopyMode.CopyNewer:
                    return StringTable.CopyNewer;
                case CopySet.CopyMode.CopyAll:
                    return StringTable.CopyAll;
                case CopySet.CopyMode.CopyMissing:
                    return StringTable.CopyMissing;
                case CopySet.CopyMode.SyncTargetWithSource:
                    return StringTable.SyncTargetWithSource;
                case CopySet.CopyMode.MergeSourceAndTarget:
                    return StringTable.MergeSourceAndTarget;
                case CopySet.CopyMode.UseCopyLinkManualModes:
                    return StringTable.UseCopyLinkManualModes;
                // None shares the default branch, so it yields no label rather than a text of its
                // own.
                case CopySet.CopyMode.None:
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Tool tip text from the matching Tip entry; empty for None and for unlisted values.
        /// </summary>
        internal static string GetCopyModeTooltip( this CopySet.CopyMode mode )
        {
            switch( mode )
            {
                case CopySet.CopyMode.CopyNewer:
                    return StringTable.CopyNewerTip;
                case CopySet.CopyMode.CopyAll:
                    return StringTable.CopyAllTip;
                case CopySet.CopyMode.CopyMissing:
                    return StringTable.CopyMissingTip;
                case CopySet.CopyMode.SyncTargetWithSource:
                    return StringTable.SyncTargetWithSourceTip;
                case CopySet.CopyMode.MergeSourceAndTarget:
                    return StringTable.MergeSourceAndTargetTip;
                case CopySet.CopyMode.UseCopyLinkManualModes:
                    return StringTable.UseCopyLinkManualModesTip;
                case CopySet.CopyMode.None:
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Hint text from the matching Hint entry, with the same empty result for None and for
        /// unlisted values.
        /// </summary>
        internal static string GetCopyModeHint( this CopySet.CopyMode mode )
        {
            switch( mode )
            {
                case CopySet.CopyMode.CopyNewer:
                    return StringTable.CopyNewerHint;
                case CopySet.CopyMode.CopyAll:
                    return StringTable.CopyAllHint;
                case CopySet.CopyMode.CopyMissing:
                    return StringTable.CopyMissingHint;
                case CopySet.CopyMode.SyncTargetWithSource:
                    return StringTable.SyncTargetWithSourceHint;
                case CopySet.CopyMode.MergeSourceAndTarget:
                    return StringTable.MergeSourceAndTargetHint;
                case CopySet.CopyMode.UseCopyLinkManualModes:
                    return StringTable.UseCopyLinkManualModesHint;
                case CopySet.CopyMode.None:
                default:
                    return string.Empty;
            }
        }
    }
}
