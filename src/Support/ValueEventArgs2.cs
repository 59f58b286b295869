/*
 * Event data carrying a ColumnFilters value, set in the constructor and read-only outside.
 */
using System;
using App.Tree;

namespace Support
{
    internal class ValueEventArgs2: EventArgs
    {
        internal ValueEventArgs2(ColumnFilters filters)
        {
            Payload = filters;
        }

        internal ColumnFilters Payload { get; private set; }
    }
}
