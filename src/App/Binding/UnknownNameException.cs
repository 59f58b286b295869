using Localization;
using Support;

namespace App.Binding
{
    /// <summary>
    /// A filter names a column that is not known. It is a GridException, so callers that only
    /// report parse errors show it as well.
    /// </summary>
    internal class UnknownNameException : GridException
    {
        internal UnknownNameException(string name) : base(StringTable.UnknownTokenPrefix() + name + StringTable.MessageSuffix())
        {
        }
    }
}
