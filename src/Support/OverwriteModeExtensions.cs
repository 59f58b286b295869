using BitCopy;

namespace Support
{
    internal static class OverwriteModeExtensions
    {
        /// <summary>
        /// The copy mode that replaced each older overwrite mode, for settings saved with that key.
        /// </summary>
        internal static CopySet.CopyMode ToCopyMode( this CopySet.OverwriteMode mode )
        {
            switch( mode )
            {
                case CopySet.OverwriteMode.Never:
                    return CopySet.CopyMode.CopyMissing;
                case CopySet.OverwriteMode.Always:
                    return CopySet.CopyMode.CopyAll;
                case CopySet.OverwriteMode.WithNewer:
                default:
                    return CopySet.CopyMode.CopyNewer;
            }
        }
    }
}
