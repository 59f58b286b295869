using System.Collections.Generic;

namespace Support
{
    /// <summary>
    /// Shallow copies of lists, so a caller can walk or change the copy while the original changes.
    /// </summary>
    internal static class ListCloner<T>
    {
        /// <summary>
        /// A new list holding the same items; the items themselves are not copied.
        /// </summary>
        internal static List<T> Clone(List<T> list)
        {
            return new List<T>(list);
        }
    }
}
