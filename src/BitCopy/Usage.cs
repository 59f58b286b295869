using Localization;

namespace BitCopy
{
    /// <summary>
    /// What a storage and folder picker chooses: the source or the target of a copy; the same
    /// texts EditCopySetDialog gives its two pickers.
    /// </summary>
    internal static class Usage
    {
        internal static string Src => StringTable.GetString497();
        internal static string Dst => StringTable.GetString898();
    }
}
