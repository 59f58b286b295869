namespace BitCopy
{
    /// <summary>
    /// A child node of a copy set tree. Its paths are relative to its parent's paths; all it does
    /// is held in CopySet.
    /// </summary>
    internal class RelativeCopySet : CopySet
    {
        internal RelativeCopySet()
        {
        }

        /// <summary>
        /// Reads a node written by ToConfigString, children included.
        /// </summary>
        internal RelativeCopySet(string serialized)
        {
            this.FromConfigString(serialized);
        }
    }
}
