using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using App.Binding;
using BitCopy.Items;
using Localization;
using Support;

namespace App.Tree
{
    /// <summary>
    /// The columns a filter can name, resolved for one file. The filter tester reports each file
    /// it checks as one of these, with Matched set.
    /// </summary>
    internal class ColumnFilters : EvalContext
    {
        /// <summary>
        /// The kind decides how a column's value is read and shown. Template is a numbered path
        /// segment column.
        /// </summary>
        internal enum FilterColumnKind
        {
            Text,
            Size,
            Date,
            Duration,
            Flag,
            Template
        }

        /// <summary>
        /// One column by name. SpecialName marks a named constant (a date, size or time unit)
        /// rather than a file property; IsCustom marks a column the user picked as an extra.
        /// </summary>
        internal class FilterColumn
        {
            internal string Name;
            internal FilterColumnKind Kind;
            internal bool SpecialName;
            internal bool IsCustom;

            internal FilterColumn(string name, FilterColumnKind kind, bool specialName, bool isCustom)
            {
                Name = name;
                Kind = kind;
                SpecialName = specialName;
                IsCustom = isCustom;
            }

            public override string ToString()
            {
                return Name;
            }
        }

        /// <summary>
        /// The options both parsers take: the letter case of text comparisons, and whether names
        /// must be known columns.
        /// </summary>
        internal class MatchOptions
        {
            internal bool IgnoreCase;
            private readonly bool restrictNames;

            internal MatchOptions(bool ignoreCase, bool restrictNames)
            {
                IgnoreCase = ignoreCase;
                this.restrictNames = restrictNames;
            }

            internal bool IsCaseSensitive()
            {
                return !IgnoreCase;
            }

            internal bool RestrictsNames()
            {
                return restrictNames;
            }

            internal bool KnowsName(string name)
            {
                return IsKnownName(name);
            }
        }

        /// <summary>
        /// Rejects a condition that names a column that is not known.
        /// </summary>
        internal class ColumnResolver : IVisitor
        {
            public void Visit(NodeBase node)
            {
                string name = NameOf(node);
                if (name != null && !IsKnownName(name))
                {
                    throw new UnknownNameException(name);
                }
            }
        }

        /// <summary>
        /// Rewrites every column name in the condition and in Text to the column's own spelling.
        /// </summary>
        internal class ExpressionFormatter : IVisitor
        {
            internal string Text = string.Empty;

            public void Visit(NodeBase node)
            {
                string name = NameOf(node);
                string properName = name != null ? CanonicalName(name) : null;
                if (properName != null)
                {
                    (node as FieldOperand)?.SetFieldIfMatches(properName);
                    (node as ReferenceNode)?.Rename(properName);
                    Text = Regex.Replace(Text, Regex.Escape(name), match => properName, RegexOptions.IgnoreCase);
                }
            }
        }

        /// <summary>
        /// Gathers the columns a condition names, once each, leaving out the named constants.
        /// </summary>
        internal class ColumnCollector : IVisitor
        {
            internal List<FilterColumn> Columns = new List<FilterColumn>();

            public void Visit(NodeBase node)
            {
                string name = NameOf(node);
                if (name != null && Columns.Find(column => IsName(name, column.Name)) == null)
                {
                    FilterColumn column = CreateColumn(name);
                    if (!column.SpecialName)
                    {
                        Columns.Add(column);
                    }
                }
            }
        }

        internal readonly FileSystemInfo Entry;
        private readonly string rootPath;
        /// <summary>
        /// Set by the filter tester once the condition has been evaluated for this entry.
        /// </summary>
        internal bool Matched;

        /// <summary>
        /// rootPath is the folder the path segment columns count from.
        /// </summary>
        internal ColumnFilters(FileSystemInfo entry, string rootPath)
        {
            Entry = entry;
            this.rootPath = rootPath;
        }

        /// <summary>
        /// The built-in columns and named constants; CreateColumn hands out copies.
        /// </summary>
        private static List<FilterColumn> KnownColumns()
        {
            return new List<FilterColumn>
            {
                new FilterColumn(StringTable.GetString2162(), FilterColumnKind.Text, false, false),
                new FilterColumn(StringTable.GetString2161(), FilterColumnKind.Text, false, false),
                new FilterColumn(StringTable.GetString2256(), FilterColumnKind.Text, false, false),
                new FilterColumn(StringTable.GetString2163(), FilterColumnKind.Text, false, false),
                new FilterColumn(StringTable.GetString2261(), FilterColumnKind.Size, false, false),
                new FilterColumn(StringTable.GetString2264(), FilterColumnKind.Text, false, false),
                new FilterColumn(StringTable.GetString2165(), FilterColumnKind.Date, false, false),
                new FilterColumn(StringTable.GetString2270(), FilterColumnKind.Date, false, false),
                new FilterColumn(StringTable.GetString2273(), FilterColumnKind.Date, false, false),
                new FilterColumn(StringTable.GetString2168(), FilterColumnKind.Duration, false, false),
                new FilterColumn(StringTable.GetString2164(), FilterColumnKind.Flag, false, false),
                new FilterColumn(StringTable.GetString1758(), FilterColumnKind.Date, true, false),
                new FilterColumn(StringTable.GetString2320(), FilterColumnKind.Date, true, false),
                new FilterColumn(StringTable.GetString2323(), FilterColumnKind.Date, true, false),
                new FilterColumn(StringTable.GetString2326(), FilterColumnKind.Date, true, false),
                new FilterColumn(StringTable.GetString2331(), FilterColumnKind.Size, true, false),
                new FilterColumn(StringTable.GetString2334(), FilterColumnKind.Size, true, false),
                new FilterColumn(StringTable.GetString2337(), FilterColumnKind.Size, true, false),
                new FilterColumn(StringTable.GetString1420(), FilterColumnKind.Duration, true, false),
                new FilterColumn(StringTable.GetString1777(), FilterColumnKind.Duration, true, false),
                new FilterColumn(StringTable.GetString1778(), FilterColumnKind.Duration, true, false),
            };
        }

        private static bool IsName(string name, string columnName)
        {
            return TextHelper.AreEqual(name, true, columnName);
        }

        private static FilterColumn FindKnownColumn(string name)
        {
            return KnownColumns().Find(column => IsName(name, column.Name));
        }

        /// <summary>
        /// The name a column node holds, or null for any other node.
        /// </summary>
        private static string NameOf(NodeBase node)
        {
            if (node is FieldOperand field)
            {
                return field.GetFieldName();
            }
            return (node as ReferenceNode)?.Name();
        }

        /// <summary>
        /// The column's own spelling of a name, or null when the name is not known.
        /// </summary>
        private static string CanonicalName(string name)
        {
            FilterColumn known = FindKnownColumn(name);
            int segmentNumber;
            if (known != null)
            {
                return known.Name;
            }
            return TryGetSegmentNumber(name, out segmentNumber, true) ? StringTable.imd() + segmentNumber : null;
        }

        /// <summary>
        /// A known column, a named constant or a path segment column.
        /// </summary>
        internal static bool IsKnownName(string name)
        {
            return CanonicalName(name) != null;
        }

        /// <summary>
        /// Reads the number of a path segment column: the segment prefix followed by a number from
        /// 1 up.
        /// </summary>
        internal static bool TryGetSegmentNumber(string name, out int segmentNumber, bool ignoreCase)
        {
            string prefix = StringTable.imd();
            segmentNumber = 0;
            return name.Length > prefix.Length && string.Compare(name, 0, prefix, 0, prefix.Length, ignoreCase) == 0
                && int.TryParse(name.Substring(prefix.Length), out segmentNumber) && segmentNumber > 0;
        }

        /// <summary>
        /// A known name gets its kind; a name that is not known becomes a text column.
        /// </summary>
        internal static FilterColumn CreateColumn(string name)
        {
            FilterColumn known = FindKnownColumn(name);
            int segmentNumber;
            if (known != null)
            {
                return new FilterColumn(known.Name, known.Kind, known.SpecialName, false);
            }
            if (TryGetSegmentNumber(name, out segmentNumber, true))
            {
                return new FilterColumn(name, FilterColumnKind.Template, false, false);
            }
            return new FilterColumn(name, FilterColumnKind.Text, false, false);
        }

        private static double ToSeconds(DateTime time)
        {
            return (double)time.Ticks / TimeSpan.TicksPerSecond;
        }

        /// <summary>
        /// Text columns of the entry. Path segments count the entry's folder from the root path.
        /// </summary>
        internal override string ResolveText(string name)
        {
            int segmentNumber;
            if (IsName(name, StringTable.GetString2162()))
                return Entry.Name;
            if (IsName(name, StringTable.GetString2161()))
                return Entry.FullName;
            if (IsName(name, StringTable.GetString2256()))
                return Entry.Extension;
            if (IsName(name, StringTable.GetString2163()))
                return Path.GetDirectoryName(Entry.FullName);
            if (IsName(name, StringTable.GetString2264()))
                return Entry.Attributes.ToString();
            if (TryGetSegmentNumber(name, out segmentNumber, true))
                return new PathSegmentResolver(Path.GetDirectoryName(Entry.FullName), rootPath).ResolveText(name);
            throw new ValidationException(name);
        }

        /// <summary>
        /// Number columns and constants. Sizes are bytes; dates and durations are seconds, so a
        /// date minus an age unit is again a date.
        /// </summary>
        internal override double ResolveNumber(string name)
        {
            if (IsName(name, StringTable.GetString2261()))
            {
                // Folders have no size.
                if (Entry is FileInfo file)
                    return file.Length;
                throw new ValidationException(name);
            }
            if (IsName(name, StringTable.GetString2165()))
                return ToSeconds(Entry.LastWriteTime);
            if (IsName(name, StringTable.GetString2270()))
                return ToSeconds(Entry.CreationTime);
            if (IsName(name, StringTable.GetString2273()))
                return ToSeconds(Entry.LastAccessTime);
            if (IsName(name, StringTable.GetString2168()))
                return (DateTime.Now - Entry.LastWriteTime).TotalSeconds;
            if (IsName(name, StringTable.GetString2164()))
                return Matched ? 1 : 0;
            if (IsName(name, StringTable.GetString1758()))
                return ToSeconds(DateTime.Today);
            if (IsName(name, StringTable.GetString2320()))
                return ToSeconds(DateTime.Today.AddDays(-1));
            if (IsName(name, StringTable.GetString2323()))
                return ToSeconds(DateTime.Today.AddDays(-7));
            if (IsName(name, StringTable.GetString2326()))
                return ToSeconds(DateTime.Today.AddMonths(-1));
            if (IsName(name, StringTable.GetString2331()))
                return 1024d;
            if (IsName(name, StringTable.GetString2334()))
                return 1024d * 1024d;
            if (IsName(name, StringTable.GetString2337()))
                return 1024d * 1024d * 1024d;
            if (IsName(name, StringTable.GetString1420()))
                return TimeSpan.FromHours(1).TotalSeconds;
            if (IsName(name, StringTable.GetString1777()))
                return TimeSpan.FromDays(1).TotalSeconds;
            if (IsName(name, StringTable.GetString1778()))
                return TimeSpan.FromDays(7).TotalSeconds;
            throw new ValidationException(name);
        }

        /// <summary>
        /// The column's value for a grid cell; empty when this entry has no such value.
        /// </summary>
        internal string GetDisplayText(FilterColumn column)
        {
            try
            {
                switch (column.Kind)
                {
                    case FilterColumnKind.Size:
                        return ((long)ResolveNumber(column.Name)).ToString();
                    case FilterColumnKind.Date:
                        return new DateTime((long)(ResolveNumber(column.Name) * TimeSpan.TicksPerSecond)).ToString();
                    case FilterColumnKind.Duration:
                        return TimeSpan.FromSeconds(Math.Round(ResolveNumber(column.Name))).ToString();
                    case FilterColumnKind.Flag:
                        return (ResolveNumber(column.Name) != 0).ToString();
                    default:
                        return ResolveText(column.Name);
                }
            }
            catch (ValidationException)
            {
                return string.Empty;
            }
        }
    }
}
