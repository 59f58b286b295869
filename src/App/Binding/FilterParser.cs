using App.Tree;
using Localization;
using Support;

namespace App.Binding
{
    /// <summary>
    /// Parses a whole filter: comparisons joined by the and/or connectors the expression builder
    /// writes, negated with '!' and grouped with parentheses. Each comparison goes to
    /// QueryParser when it compares text (a quoted literal or a word operator) and to
    /// FormulaParser when it compares numbers.
    /// </summary>
    internal static class FilterParser
    {
        internal const char NotChar = '!';

        private static string AndWord()
        {
            return StringTable.GetString605().Trim();
        }

        private static string OrWord()
        {
            return StringTable.GetString606().Trim();
        }

        /// <summary>
        /// Returns null for blank text; any malformed input throws GridException. "and" binds
        /// tighter than "or".
        /// </summary>
        internal static ConditionBase Parse(string text, ColumnFilters.MatchOptions options)
        {
            ConditionBase result = null;
            if (!TextHelper.IsNullOrWhiteSpace(text))
            {
                int position = 0;
                result = ParseOr(text, ref position, options);
                // Only a close parenthesis without its open one stops ParseOr early.
                if (position < text.Length)
                {
                    Fail(StringTable.UnbalancedParentheses());
                }
            }
            return result;
        }

        private static ConditionBase ParseOr(string text, ref int position, ColumnFilters.MatchOptions options)
        {
            ConditionBase result = ParseAnd(text, ref position, options);
            while (IsWordAt(text, SkipSpaces(text, ref position), OrWord()))
            {
                position += OrWord().Length;
                result = new JoinedCondition(result, false, ParseAnd(text, ref position, options));
            }
            return result;
        }

        private static ConditionBase ParseAnd(string text, ref int position, ColumnFilters.MatchOptions options)
        {
            ConditionBase result = ParseNot(text, ref position, options);
            while (IsWordAt(text, SkipSpaces(text, ref position), AndWord()))
            {
                position += AndWord().Length;
                result = new JoinedCondition(result, true, ParseNot(text, ref position, options));
            }
            return result;
        }

        /// <summary>
        /// A parenthesis opens a group of conditions only when the group holds a comparison;
        /// otherwise it belongs to the arithmetic of a number comparison.
        /// </summary>
        private static ConditionBase ParseNot(string text, ref int position, ColumnFilters.MatchOptions options)
        {
            SkipSpaces(text, ref position);
            if (position < text.Length && text[position] == NotChar)
            {
                position++;
                return new NegatedCondition(ParseNot(text, ref position, options));
            }
            int end = FindCloseParenthesis(text, position);
            if (end > position && HasComparison(text.Substring(position + 1, end - position - 1)))
            {
                position++;
                ConditionBase inner = ParseOr(text, ref position, options);
                if (SkipSpaces(text, ref position) != end)
                {
                    Fail(StringTable.UnbalancedParentheses());
                }
                position++;
                return inner;
            }
            return ParseComparison(text, ref position, options);
        }

        /// <summary>
        /// Takes the text up to the next connector outside quotes and parentheses, or up to the
        /// close parenthesis of the enclosing group.
        /// </summary>
        private static ConditionBase ParseComparison(string text, ref int position, ColumnFilters.MatchOptions options)
        {
            int start = position;
            int depth = 0;
            while (position < text.Length)
            {
                char c = text[position];
                if (c == QueryParser.QuoteChar)
                {
                    int close = text.IndexOf(QueryParser.QuoteChar, position + 1);
                    position = close < 0 ? text.Length : close + 1;
                    continue;
                }
                if (c == ')' && depth == 0)
                {
                    break;
                }
                if (depth == 0 && (IsWordAt(text, position, AndWord()) || IsWordAt(text, position, OrWord())))
                {
                    break;
                }
                if (c == '(')
                {
                    depth++;
                }
                else if (c == ')')
                {
                    depth--;
                }
                position++;
            }
            string comparison = text.Substring(start, position - start);
            if (TextHelper.IsNullOrWhiteSpace(comparison))
            {
                Fail(StringTable.MissingOperand() + text.Substring(start).Trim());
            }
            if (IsTextComparison(comparison))
            {
                return QueryParser.Parse(comparison, options);
            }
            return FormulaParser.ParseComparison(comparison, options);
        }

        /// <summary>
        /// Text comparisons are the ones with a quoted literal or a word operator.
        /// </summary>
        private static bool IsTextComparison(string comparison)
        {
            string lower = comparison.ToLower();
            return comparison.IndexOf(QueryParser.QuoteChar) >= 0 || lower.Contains(StringTable.hlf()) || lower.Contains(StringTable.hlg()) || lower.Contains(StringTable.hlh()) || lower.Contains(StringTable.hli());
        }

        /// <summary>
        /// True when the text, outside quoted literals, holds an operator of either parser.
        /// </summary>
        private static bool HasComparison(string text)
        {
            string[] parts = text.Split(QueryParser.QuoteChar);
            string[] operators = { StringTable.ftj(), StringTable.ftk(), StringTable.hlf(), StringTable.hlg(), StringTable.hlh(), StringTable.hli(), StringTable.EqualSymbol(), StringTable.NotEqualSymbol(), StringTable.LessThanSymbol(), StringTable.GetString142() };
            // Even parts lie outside quotes.
            for (int i = 0; i < parts.Length; i += 2)
            {
                foreach (string op in operators)
                {
                    if (parts[i].ToLower().Contains(op))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// The index of the parenthesis that closes the one at position, or -1 when position holds
        /// no open parenthesis or it is never closed.
        /// </summary>
        private static int FindCloseParenthesis(string text, int position)
        {
            int depth = 0;
            if (position >= text.Length || text[position] != '(')
            {
                return -1;
            }
            for (int i = position; i < text.Length; i++)
            {
                if (text[i] == QueryParser.QuoteChar)
                {
                    int close = text.IndexOf(QueryParser.QuoteChar, i + 1);
                    if (close < 0)
                    {
                        return -1;
                    }
                    i = close;
                }
                else if (text[i] == '(')
                {
                    depth++;
                }
                else if (text[i] == ')' && --depth == 0)
                {
                    return i;
                }
            }
            return -1;
        }

        private static int SkipSpaces(string text, ref int position)
        {
            while (position < text.Length && char.IsWhiteSpace(text[position]))
            {
                position++;
            }
            return position;
        }

        /// <summary>
        /// A connector word counts only as a whole word, ignoring case.
        /// </summary>
        private static bool IsWordAt(string text, int position, string word)
        {
            int end = position + word.Length;
            return end <= text.Length && string.Compare(text, position, word, 0, word.Length, true) == 0
                && (position == 0 || char.IsWhiteSpace(text[position - 1]) || text[position - 1] == ')' || text[position - 1] == QueryParser.QuoteChar)
                && (end == text.Length || char.IsWhiteSpace(text[end]) || text[end] == '(' || text[end] == NotChar || text[end] == QueryParser.QuoteChar);
        }

        private static void Fail(string message)
        {
            throw new GridException(StringTable.ErrorPrefix() + message + StringTable.MessageSuffix());
        }
    }

    /// <summary>
    /// Two conditions joined by "and" or "or". A side that does not apply makes the whole not
    /// apply, unless the other side already decides it.
    /// </summary>
    internal class JoinedCondition : ConditionBase
    {
        internal ConditionBase Left;
        internal ConditionBase Right;
        internal bool IsAnd;

        internal JoinedCondition(ConditionBase left, bool isAnd, ConditionBase right)
        {
            Left = left;
            IsAnd = isAnd;
            Right = right;
        }

        internal override CheckResult EvaluateSafe(EvalContext context)
        {
            CheckResult.CheckState2 deciding = IsAnd ? CheckResult.CheckState2.NotMatched : CheckResult.CheckState2.Matched;
            CheckResult.CheckState2 left = Left.EvaluateSafe(context).State;
            if (left == deciding)
            {
                return new CheckResult(left);
            }
            CheckResult.CheckState2 right = Right.EvaluateSafe(context).State;
            if (right == deciding || right == CheckResult.CheckState2.NotApplicable)
            {
                return new CheckResult(right);
            }
            return new CheckResult(left);
        }

        internal override bool Matches(EvalContext context)
        {
            return IsAnd ? Left.Matches(context) && Right.Matches(context) : Left.Matches(context) || Right.Matches(context);
        }

        internal override string Render(string prefix)
        {
            return StringTable.OpenParenthesis() + Left.Render(prefix) + (IsAnd ? StringTable.GetString605() : StringTable.GetString606()) + Right.Render(prefix) + StringTable.CloseParenthesis();
        }

        internal override void Accept(IVisitor visitor)
        {
            base.Accept(visitor);
            Left.Accept(visitor);
            Right.Accept(visitor);
        }
    }

    /// <summary>
    /// The opposite of a condition; a condition that does not apply stays not applicable.
    /// </summary>
    internal class NegatedCondition : ConditionBase
    {
        internal ConditionBase Inner;

        internal NegatedCondition(ConditionBase inner)
        {
            Inner = inner;
        }

        internal override CheckResult EvaluateSafe(EvalContext context)
        {
            CheckResult.CheckState2 state = Inner.EvaluateSafe(context).State;
            if (state == CheckResult.CheckState2.Matched)
            {
                state = CheckResult.CheckState2.NotMatched;
            }
            else if (state == CheckResult.CheckState2.NotMatched)
            {
                state = CheckResult.CheckState2.Matched;
            }
            return new CheckResult(state);
        }

        internal override bool Matches(EvalContext context)
        {
            return !Inner.Matches(context);
        }

        internal override string Render(string prefix)
        {
            return FilterParser.NotChar + Inner.Render(prefix);
        }

        internal override void Accept(IVisitor visitor)
        {
            base.Accept(visitor);
            Inner.Accept(visitor);
        }
    }
}
