using System;
using System.Drawing;
using System.Globalization;
using System.Text;

namespace App.Binding
{
    /// <summary>
    /// The key=value pairs, escaping and value formats of the config lines. Values are written
    /// culture-invariant so a file reads back the same on any locale.
    /// </summary>
    internal static class ConfigSerializer
    {
        private const char KeyValueSeparator = '=';

        private const char EscapeChar = '%';

        /// <summary>
        /// Every separator that a config line or one of its nested fields is split on, plus the
        /// escape character itself and line breaks.
        /// </summary>
        private const string EscapedChars = "%|;=`^§¦\r\n";

        /// <summary>
        /// Splits at the first '=', so the value may hold further '=' characters. Text without
        /// one gives false, which also covers an empty piece.
        /// </summary>
        internal static bool GetKeyValue(string text, out string key, out string value)
        {
            int index = text.IndexOf(KeyValueSeparator);
            if (index < 0)
            {
                key = value = null;
                return false;
            }
            key = text.Substring(0, index);
            value = text.Substring(index + 1);
            return true;
        }

        /// <summary>
        /// "key=value"; the value is written as is, so text that may hold separators goes through
        /// SerializeField first.
        /// </summary>
        internal static string Serialize<T>(string key, T value)
        {
            return key + KeyValueSeparator + Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        internal static string Serialize(string key, Color value)
        {
            return key + KeyValueSeparator + new ColorConverter().ConvertToInvariantString(value);
        }

        /// <summary>
        /// "key=Name", read back with ToEnum.
        /// </summary>
        internal static string SerializeEnum(string key, Enum value)
        {
            return key + KeyValueSeparator + value.ToString();
        }

        /// <summary>
        /// Replaces each separator with '%' and its two hex digits, so a whole field, even a
        /// nested config string, can sit inside another field and come back unchanged.
        /// </summary>
        internal static string SerializeField(string text)
        {
            StringBuilder builder = new StringBuilder(text.Length);
            foreach (char c in text)
            {
                if (EscapedChars.IndexOf(c) >= 0)
                    builder.Append(EscapeChar).Append(((int)c).ToString("X2", CultureInfo.InvariantCulture));
                else
                    builder.Append(c);
            }
            return builder.ToString();
        }

        internal static string UnSerializeField(string text)
        {
            StringBuilder builder = new StringBuilder(text.Length);
            for (int i = 0; i < text.Length; i++)
            {
                if (text[i] == EscapeChar)
                {
                    builder.Append((char)int.Parse(text.Substring(i + 1, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture));
                    i += 2;
                }
                else
                    builder.Append(text[i]);
            }
            return builder.ToString();
        }

        /// <summary>
        /// Enum.Parse: takes names and numbers; unknown text throws.
        /// </summary>
        internal static T ToEnum<T>(string value)
        {
            return (T)Enum.Parse(typeof(T), value);
        }

        /// <summary>
        /// The rest of a line after its prefix; the caller has checked that the line starts with it.
        /// </summary>
        internal static string StripPrefix(string line, string prefix)
        {
            return line.Substring(prefix.Length);
        }

        /// <summary>
        /// Schedule times and intervals, in the constant "c" form (09:00:00).
        /// </summary>
        internal static string Serialize(TimeSpan time)
        {
            return time.ToString("c", CultureInfo.InvariantCulture);
        }

        internal static TimeSpan ToTimeSpan(string value)
        {
            return TimeSpan.Parse(value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// A timeout option, in whole seconds.
        /// </summary>
        internal static string SerializeTimeout(TimeSpan timeout)
        {
            return ((long)timeout.TotalSeconds).ToString(CultureInfo.InvariantCulture);
        }

        internal static TimeSpan ToTimeout(string value)
        {
            return TimeSpan.FromSeconds(long.Parse(value, CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// The round-trip "o" form, which keeps the ticks and the kind.
        /// </summary>
        internal static string Serialize(DateTime time)
        {
            return time.ToString("o", CultureInfo.InvariantCulture);
        }

        internal static DateTime ToDateTime(string value)
        {
            return DateTime.Parse(value, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
        }

        internal static string Serialize(float value)
        {
            return value.ToString("R", CultureInfo.InvariantCulture);
        }

        internal static float ToFloat(string value)
        {
            return float.Parse(value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// "width,height".
        /// </summary>
        internal static string Serialize(Size size)
        {
            return size.Width.ToString(CultureInfo.InvariantCulture) + ',' + size.Height.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The id is the option being read; it names the option when the text is not a size.
        /// </summary>
        internal static Size ToSize(string id, string value)
        {
            string[] parts = value.Split(',');
            if (parts.Length != 2)
                throw new FormatException(id);
            return new Size(int.Parse(parts[0], CultureInfo.InvariantCulture), int.Parse(parts[1], CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Reads what Serialize(key, Color) wrote: a colour name, or its RGB / ARGB numbers.
        /// </summary>
        internal static Color ToColor(string value)
        {
            return (Color)new ColorConverter().ConvertFromInvariantString(value);
        }
    }
}
