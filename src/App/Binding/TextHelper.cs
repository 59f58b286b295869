using System;
using System.Globalization;
using System.IO;

namespace App.Binding
{
    /// <summary>
    /// String tests, comparisons, counts and line joining shared by the whole program.
    /// </summary>
    internal static class TextHelper
    {
        internal static bool IsNullOrEmpty(string text)
        {
            return string.IsNullOrEmpty(text);
        }

        /// <summary>
        /// True for null, empty, or nothing but white space.
        /// </summary>
        internal static bool IsNullOrWhiteSpace(string text)
        {
            return string.IsNullOrWhiteSpace(text);
        }

        /// <summary>
        /// Ordinal comparison, with or without case; two nulls are equal.
        /// </summary>
        internal static bool AreEqual(string first, bool ignoreCase, string second)
        {
            return string.Equals(first, second, ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal);
        }

        /// <summary>
        /// True when text begins with prefix, compared ordinally.
        /// </summary>
        internal static bool StartsWith(string text, bool ignoreCase, string prefix)
        {
            return text.StartsWith(prefix, ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal);
        }

        /// <summary>
        /// The count, a space, then the unit word, as in "5 seconds"; TimeFormatter.ParseDurationTicks
        /// reads it back by splitting on the space.
        /// </summary>
        internal static string FormatCount(string word, int count)
        {
            return count.ToString(CultureInfo.CurrentCulture) + ' ' + word;
        }

        /// <summary>
        /// Adds a line break after text unless text is empty, so the next line can follow.
        /// </summary>
        internal static string AddLineBreak(string text)
        {
            return IsNullOrEmpty(text) ? text : text + Environment.NewLine;
        }

        /// <summary>
        /// Adds line on a line of its own after text; an empty line leaves text as it is.
        /// </summary>
        internal static string AppendNonEmptyString(string text, string line)
        {
            return IsNullOrEmpty(line) ? text : AddLineBreak(text) + line;
        }

        /// <summary>
        /// True when the name holds a character that a file or folder name cannot hold.
        /// </summary>
        internal static bool IsInvalidName(string name)
        {
            return name.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0;
        }

        /// <summary>
        /// A path that is not there (null) sorts as empty text.
        /// </summary>
        internal static string ToSortKey(string text)
        {
            return text ?? string.Empty;
        }
    }
}
