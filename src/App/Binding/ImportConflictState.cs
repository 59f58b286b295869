/*
 * Holds the conflict choice and apply-to-all flag the dialog fills in.
 */
using BitCopy;

namespace App.Binding
{
    class ImportConflictState
    {
        internal ImportConflictOption Choice;

        internal bool ApplyToAll;

        public ImportConflictState()
        {
        }
    }
}
