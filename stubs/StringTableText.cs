// Stand-in for the program's encoded text table, which is not part of this source. The getters of
// Localization.StringTable read their slot here; DecodeString reads no data and decodes nothing: it
// gives each slot the placeholder 'N' (its number in single quotes), so every text is distinct and a
// placeholder used as a date, number or time-span format prints itself instead of throwing.
namespace Localization
{
    internal partial class StringTable
    {
        static readonly string[] CachedStrings = new string[4133];

        static string DecodeString(int index, int offset, int length)
        {
            return CachedStrings[index] = "'" + index + "'";
        }
    }
}
