/*
 * Event arguments that carry one object payload, set in the constructor and read back through
 * GetValue.
 */
using System;

namespace Support
{
    internal class ValueEventArgs : System.EventArgs
    {
        private readonly object value;

        internal ValueEventArgs(object item)
        {
            value = item;
        }

        [System.Runtime.CompilerServices.SpecialName]
        internal object GetValue()
        {
            return value;
        }
    }
}
