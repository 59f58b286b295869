using System.IO;
using App.Binding;
using App.Tree;
using Localization;
using Support;

namespace BitCopy
{
    /// <summary>
    /// A copy set's file filter: every file, no file, or the files a filter expression matches.
    /// </summary>
    internal class FileFilter
    {
        internal enum FilterType
        {
            All,
            None,
            Expression
        }

        /// <summary>
        /// Separates the fields of ToConfigString. The copy set joins its own fields with '|', so
        /// the filter must not write that one.
        /// </summary>
        private const char FIELD_SEPARATOR = ';';

        internal FilterType Type = FilterType.All;
        /// <summary>
        /// Shared with the parsed condition, so a change of IgnoreCase reaches its text
        /// comparisons.
        /// </summary>
        private readonly ColumnFilters.MatchOptions options;

        internal string Expression { get; private set; } = string.Empty;

        /// <summary>
        /// Null while the expression is empty.
        /// </summary>
        internal ConditionBase Condition { get; private set; }

        internal FileFilter() : this(new ColumnFilters.MatchOptions(true, false))
        {
        }

        internal FileFilter(ColumnFilters.MatchOptions options)
        {
            this.options = options;
        }

        /// <summary>
        /// Reads what ToConfigString wrote; the expression is parsed again.
        /// </summary>
        internal FileFilter(string serialized) : this()
        {
            string[] fields = serialized.Split(new char[] { FIELD_SEPARATOR }, 3);
            Type = ConfigSerializer.ToEnum<FilterType>(fields[0]);
            IgnoreCase = bool.Parse(fields[1]);
            SetExpression(ConfigSerializer.UnSerializeField(fields[2]));
        }

        internal bool IgnoreCase
        {
            get { return options.IgnoreCase; }
            set { options.IgnoreCase = value; }
        }

        internal ColumnFilters.MatchOptions GetOptions()
        {
            return options;
        }

        /// <summary>
        /// Parses before storing, so a GridException leaves the filter as it was.
        /// </summary>
        internal void SetExpression(string expression)
        {
            Condition = FilterParser.Parse(expression, options);
            Expression = expression;
        }

        /// <summary>
        /// Type, letter case and the escaped expression.
        /// </summary>
        internal string ToConfigString()
        {
            return Type.ToString() + FIELD_SEPARATOR + IgnoreCase.ToString() + FIELD_SEPARATOR + ConfigSerializer.SerializeField(Expression);
        }

        /// <summary>
        /// The text shown for the filter: the expression, or the match-all pattern for All.
        /// </summary>
        internal string GetPattern()
        {
            if (Type == FilterType.All)
                return StringTable.ftf();
            if (Type == FilterType.None)
                return string.Empty;
            return Expression;
        }

        /// <summary>
        /// A file is copied only when the expression matches it; basePath is the root the path
        /// segment columns count from.
        /// </summary>
        internal bool ShouldICopy(FileSystemInfo file, string basePath)
        {
            if (Type != FilterType.Expression)
                return Type == FilterType.All;
            return Condition == null || Condition.EvaluateSafe(new ColumnFilters(file, basePath)).State == CheckResult.CheckState2.Matched;
        }

        /// <summary>
        /// For folders only the path segment columns are known, so a folder is left out only when
        /// the expression clearly does not match it.
        /// </summary>
        internal bool ShouldICopy(string path, string basePath)
        {
            if (Type != FilterType.Expression)
                return Type == FilterType.All;
            return Condition == null || Condition.EvaluateSafe(new PathSegmentResolver(path, basePath)).State != CheckResult.CheckState2.NotMatched;
        }
    }
}
