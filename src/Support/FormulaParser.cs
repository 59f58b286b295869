/*
 * Turns formula text into expression trees in two passes. A recursive tokenizer splits the text
 * into a token list, and recursive-descent builders then consume that list from the front to
 * produce arithmetic, negation, reference, constant and comparison nodes. The builders share the
 * list as mutable state and remove each token they use, so anything left after a public parse is
 * reported as trailing input. Builder errors throw GridException through Fail, with the unread
 * tokens listed; the tokenizer and the name check throw directly.
 */
using System;
using System.Collections.Generic;
using SearchOptions = App.Tree.ColumnFilters.MatchOptions;

namespace Support
{
    internal static class FormulaParser
    {
        /// <summary>
        /// Returns null for null or empty text. The whole text is tokenized before parsing starts,
        /// so an unknown character is reported before any structural error.
        /// </summary>
        internal static BitCopy.Items.ComparisonNode ParseComparison(string text, SearchOptions options = null)
        {
            BitCopy.Items.ComparisonNode result = null;
            if (!App.Binding.TextHelper.IsNullOrEmpty(text))
            {
                List<ErrorReport> tokens = new List<ErrorReport>();
                Tokenize(text, tokens);
                result = BuildComparison(tokens, options);
                if (tokens.Count > 0)
                {
                    Fail(Localization.StringTable.UnexpectedTrailingTokens(), tokens);
                }
            }
            return result;
        }

        /// <summary>
        /// Same flow as ParseComparison, but no comparison operator is allowed. Options may be
        /// null, and they decide which reference names are allowed.
        /// </summary>
        internal static App.Binding.ExpressionNode ParseExpression(string text, SearchOptions options)
        {
            App.Binding.ExpressionNode result = null;
            if (!App.Binding.TextHelper.IsNullOrEmpty(text))
            {
                List<ErrorReport> tokens = new List<ErrorReport>();
                Tokenize(text, tokens);
                result = BuildExpression(tokens, options);
                if (tokens.Count > 0)
                {
                    Fail(Localization.StringTable.UnexpectedTrailingTokens(), tokens);
                }
            }
            return result;
        }

        /// <summary>
        /// Characters allowed after the first one in a reference name: letters, digits, underscore,
        /// dot, hash and apostrophe.
        /// </summary>
        private static bool IsNameChar(char value)
        {
            return char.IsLetterOrDigit(value) || value == '_' || value == '.' || value == '#' || value == '\'';
        }

        /// <summary>
        /// Only digits and dot, so a number token has no sign or exponent. A leading minus becomes
        /// its own token and is parsed as negation.
        /// </summary>
        private static bool IsNumberChar(char value)
        {
            return char.IsDigit(value) || value == '.';
        }

        /// <summary>
        /// Each call trims the text, recognises one token at the front, appends it and recurses on
        /// the rest, so the recursion depth grows with the number of tokens.
        /// </summary>
        private static void Tokenize(string text, List<ErrorReport> tokens)
        {
            if (App.Binding.TextHelper.IsNullOrEmpty(text))
            {
                return;
            }
            string rest = text.Trim();
            // This test comes before the number test. A text starting with '$', or whose first
            // space-separated word ColumnFilters recognises, is read as a reference whatever its
            // first character.
            if (rest[0] == '$' || App.Tree.ColumnFilters.IsKnownName(rest.Split(' ')[0]))
            {
                if (rest.Length < 2)
                {
                    Fail(Localization.StringTable.MissingReferenceName(), tokens);
                }
                // The scan starts at 1, so the first character, such as '$', is kept in the name.
                // The name runs up to the first whitespace or non-name character, so "$ab+1" gives
                // "$ab" and leaves "+1".
                int end = 1;
                for (; end < rest.Length; end++)
                {
                    if (char.IsWhiteSpace(rest[end]) || !IsNameChar(rest[end]))
                    {
                        break;
                    }
                }
                // end stays 1 when the second character is not a name character, as in "$ (",
                // where the name would be only the first character.
                if (end == 1)
                {
                    Fail(Localization.StringTable.EmptyReferenceName(), tokens);
                }
                string name = rest.Substring(0, end);
                tokens.Add(new ErrorReport(CopyColumn.Reference, name));
                Tokenize(rest.Substring(name.Length), tokens);
                return;
            }
            // Digits and dots are taken greedily up to the first other character, so "12.5)" gives
            // "12.5". BuildOperand converts the text to a double later.
            if (IsNumberChar(rest[0]))
            {
                int length = 0;
                for (; length < rest.Length; length++)
                {
                    if (char.IsWhiteSpace(rest[length]) || !IsNumberChar(rest[length]))
                    {
                        break;
                    }
                }
                string number = rest.Substring(0, length);
                tokens.Add(new ErrorReport(CopyColumn.Number, number));
                Tokenize(rest.Substring(number.Length), tokens);
                return;
            }
            if (rest[0] == '(')
            {
                tokens.Add(new ErrorReport(CopyColumn.OpenParenthesis));
                Tokenize(rest.Substring(1), tokens);
                return;
            }
            if (rest[0] == ')')
            {
                tokens.Add(new ErrorReport(CopyColumn.CloseParenthesis));
                Tokenize(rest.Substring(1), tokens);
                return;
            }
            // The operator symbols come from StringTable and are tested in this order with
            // StartsWith, so if one symbol begins with a symbol tested earlier, the earlier one
            // wins. The rest of the text is cut by the length of the matched symbol.
            if (rest.StartsWith(Localization.StringTable.PlusSymbol()))
            {
                tokens.Add(new ErrorReport(CopyColumn.Plus));
                Tokenize(rest.Substring(Localization.StringTable.PlusSymbol().Length), tokens);
                return;
            }
            if (rest.StartsWith(Localization.StringTable.GetString12()))
            {
                tokens.Add(new ErrorReport(CopyColumn.Minus));
                Tokenize(rest.Substring(Localization.StringTable.GetString12().Length), tokens);
                return;
            }
            if (rest.StartsWith(Localization.StringTable.MultiplySymbol()))
            {
                tokens.Add(new ErrorReport(CopyColumn.Multiply));
                Tokenize(rest.Substring(Localization.StringTable.MultiplySymbol().Length), tokens);
                return;
            }
            if (rest.StartsWith(Localization.StringTable.DivideSymbol()))
            {
                tokens.Add(new ErrorReport(CopyColumn.Divide));
                Tokenize(rest.Substring(Localization.StringTable.DivideSymbol().Length), tokens);
                return;
            }
            if (rest.StartsWith(Localization.StringTable.EqualSymbol()))
            {
                tokens.Add(new ErrorReport(CopyColumn.Equal));
                Tokenize(rest.Substring(Localization.StringTable.EqualSymbol().Length), tokens);
                return;
            }
            if (rest.StartsWith(Localization.StringTable.NotEqualSymbol()))
            {
                tokens.Add(new ErrorReport(CopyColumn.NotEqual));
                Tokenize(rest.Substring(Localization.StringTable.NotEqualSymbol().Length), tokens);
                return;
            }
            if (rest.StartsWith(Localization.StringTable.LessThanSymbol()))
            {
                tokens.Add(new ErrorReport(CopyColumn.LessThan));
                Tokenize(rest.Substring(Localization.StringTable.LessThanSymbol().Length), tokens);
                return;
            }
            if (rest.StartsWith(Localization.StringTable.GetString142()))
            {
                tokens.Add(new ErrorReport(CopyColumn.GreaterThan));
                Tokenize(rest.Substring(Localization.StringTable.GetString142().Length), tokens);
                return;
            }
            // Any other leading character stops tokenizing with a GridException that names the
            // unread text.
            throw new GridException(string.Concat(Localization.StringTable.UnknownTokenPrefix(), rest, Localization.StringTable.MessageSuffix()));
        }

        /// <summary>
        /// Requires exactly one comparison operator anywhere in the list. Parentheses are not
        /// considered, so an operator inside them still counts.
        /// </summary>
        private static BitCopy.Items.ComparisonNode BuildComparison(List<ErrorReport> tokens, SearchOptions options)
        {
            BitCopy.Items.ComparisonNode result = null;
            if (tokens.Count > 0)
            {
                int operatorCount = 0;
                ErrorReport comparison = null;
                int operatorIndex = 0;
                List<ErrorReport> rightTokens;
                App.Binding.ExpressionNode right;
                for (int index = 0; index < tokens.Count; index++)
                {
                    ErrorReport token = tokens[index];
                    if (token.Kind == CopyColumn.Equal || token.Kind == CopyColumn.NotEqual || token.Kind == CopyColumn.GreaterThan || token.Kind == CopyColumn.LessThan)
                    {
                        operatorCount++;
                        comparison = token;
                        operatorIndex = index;
                    }
                }
                if (operatorCount == 0)
                {
                    Fail(Localization.StringTable.NoComparisonOperator(), tokens);
                }
                if (operatorCount > 1)
                {
                    Fail(Localization.StringTable.MultipleComparisonOperators(), tokens);
                }
                // GetRange copies each side into its own list, so the builders consume those
                // copies and the shared list stays intact until the Clear below. Tokens 2 * 3 = 6,
                // with the operator at index 3, give left [2, *, 3] and right [6].
                List<ErrorReport> leftTokens = tokens.GetRange(0, operatorIndex);
                rightTokens = tokens.GetRange(operatorIndex + 1, tokens.Count - operatorIndex - 1);
                if (leftTokens.Count == 0 || rightTokens.Count == 0)
                {
                    Fail((Localization.StringTable.MissingOperand() + comparison.ToString()), tokens);
                }
                App.Binding.ExpressionNode left = BuildExpression(leftTokens, options);
                right = BuildExpression(rightTokens, options);
                if (left == null)
                {
                    Fail((Localization.StringTable.InvalidLeftOperand() + comparison.ToString()), tokens);
                }
                if (right == null)
                {
                    Fail((Localization.StringTable.InvalidRightOperand() + comparison.ToString()), tokens);
                }
                result = new BitCopy.Items.ComparisonNode(left, comparison.Kind, right);
                // Clearing tells ParseComparison that every token was used; only the two side
                // lists were consumed.
                tokens.Clear();
            }
            return result;
        }

        private static bool IsArithmeticOperator(CopyColumn kind)
        {
            return kind == CopyColumn.Plus || kind == CopyColumn.Minus || kind == CopyColumn.Multiply || kind == CopyColumn.Divide;
        }

        /// <summary>
        /// Left-associative with the usual precedence: "a-b-c" becomes (a-b)-c and "2*3+4" becomes
        /// (2*3)+4 = 10.
        /// </summary>
        internal static App.Binding.ExpressionNode BuildExpression(List<ErrorReport> tokens, SearchOptions options)
        {
            App.Binding.ExpressionNode result = BuildTerm(tokens, options);
            // BuildTerm has already absorbed any run of * and /, so the only operators this loop
            // meets are + and -. Tokens 8 / 2 + 1 give (8/2) from BuildTerm, and then + builds
            // ((8/2)+1) = 5. A token that is not an operator here, such as a stray close
            // parenthesis, fails.
            while (result != null && tokens.Count > 0)
            {
                CopyColumn kind = tokens[0].Kind;
                if (IsArithmeticOperator(kind))
                {
                    // The operator is consumed before building the right side so it starts at its
                    // first operand.
                    tokens.Remove(tokens[0]);
                    App.Binding.ExpressionNode right = BuildTerm(tokens, options);
                    if (right != null)
                    {
                        result = new BitCopy.Items.ArithmeticNode(result, kind, right);
                    }
                    else
                    {
                        // Reached when an operator is the last token, as in 1 +. Fail throws, so
                        // the loop ends here.
                        Fail((Localization.StringTable.MissingArithmeticOperand() + kind.ToString()), tokens);
                    }
                }
                else
                {
                    Fail(Localization.StringTable.ExpectedOperator(), tokens);
                }
            }
            return result;
        }

        /// <summary>
        /// Binds * and / from left to right, tighter than + and -: tokens 8 / 2 / 2 give ((8/2)/2)
        /// = 2.
        /// </summary>
        private static App.Binding.ExpressionNode BuildTerm(List<ErrorReport> tokens, SearchOptions options)
        {
            App.Binding.ExpressionNode result = BuildOperand(tokens, options);
            while (result != null && tokens.Count > 0 && (tokens[0].Kind == CopyColumn.Multiply || tokens[0].Kind == CopyColumn.Divide))
            {
                CopyColumn kind = tokens[0].Kind;
                tokens.Remove(tokens[0]);
                App.Binding.ExpressionNode right = BuildOperand(tokens, options);
                if (right == null)
                {
                    Fail((Localization.StringTable.MissingArithmeticOperand() + kind.ToString()), tokens);
                }
                // Relies on Fail throwing: when right is null, control never reaches this line.
                result = new BitCopy.Items.ArithmeticNode(result, kind, right);
            }
            return result;
        }

        /// <summary>
        /// Builds one operand: a negation, a parenthesised group, a reference or a number. It
        /// returns null only when the list is empty; every other failure throws.
        /// </summary>
        private static App.Binding.ExpressionNode BuildOperand(List<ErrorReport> tokens, SearchOptions options)
        {
            App.Binding.ExpressionNode result = null;
            if (tokens.Count == 0)
            {
                return result;
            }
            // Unary minus takes only the next operand, so "-1+2" evaluates as (-1)+2 =
            // 1.
            if (tokens[0].Kind == CopyColumn.Minus)
            {
                tokens.Remove(tokens[0]);
                // The recursion lets signs stack, so - - 3 becomes NegateNode(NegateNode(3)) = 3.
                // A leading plus is not handled here and falls through to the unexpected-token
                // failure.
                App.Binding.ExpressionNode operand = BuildOperand(tokens, options);
                if (operand == null)
                {
                    Fail(Localization.StringTable.MissingNegationOperand(), tokens);
                }
                result = new BitCopy.Items.NegateNode(operand, CopyColumn.Minus);
            }
            else if (tokens[0].Kind == CopyColumn.OpenParenthesis)
            {
                // Scans for the matching close parenthesis while tracking how deeply the
                // parentheses nest. For tokens ( ( 1 ) ) * 2 the depth goes 1, 2, 1, 0 and the
                // match is at index 4. The inner list is then ( 1 ), and five tokens are removed,
                // leaving * 2.
                int index = 1;
                int depth = 1;
                for (; index < tokens.Count; index++)
                {
                    if (tokens[index].Kind == CopyColumn.OpenParenthesis)
                    {
                        depth++;
                    }
                    else if (tokens[index].Kind == CopyColumn.CloseParenthesis)
                    {
                        if ((depth = depth - 1) == 0)
                        {
                            List<ErrorReport> inner = tokens.GetRange(1, index - 1);
                            if (inner.Count == 0)
                            {
                                Fail(Localization.StringTable.EmptyParentheses(), tokens);
                            }
                            // The group is built from a copy, so its inner tokens are consumed
                            // there, and only the RemoveRange below drops them from this list.
                            result = BuildExpression(inner, options);
                            tokens.RemoveRange(0, index + 1);
                            break;
                        }
                    }
                }
                // depth stays above zero only when the loop ran out without finding a match, as in
                // ( 1 + 2.
                if (depth > 0)
                {
                    Fail(Localization.StringTable.UnbalancedParentheses(), tokens);
                }
            }
            else if (tokens[0].Kind == CopyColumn.Reference)
            {
                string name = tokens[0].Text;
                // Null options, or options that do not restrict names, accept any reference.
                // Otherwise an unlisted name throws UnknownNameException instead of going through
                // Fail.
                if (options == null || !options.RestrictsNames() || options.KnowsName(name))
                {
                    result = new BitCopy.Items.ReferenceNode(name);
                }
                else
                {
                    throw new App.Binding.UnknownNameException(name);
                }
                tokens.Remove(tokens[0]);
            }
            else if (tokens[0].Kind == CopyColumn.Number)
            {
                // double.Parse uses the invariant culture, so the dot is always the decimal
                // separator.
                result = new BitCopy.Items.ConstantNode(double.Parse(tokens[0].Text, System.Globalization.CultureInfo.InvariantCulture));
                tokens.Remove(tokens[0]);
            }
            else
            {
                // A token that cannot start an operand, such as +, * or a close parenthesis, ends
                // parsing here.
                Fail(string.Format(Localization.StringTable.UnexpectedToken(), tokens[0]), tokens);
            }
            return result;
        }

        /// <summary>
        /// Comparing against the starting value tells whether anything has been appended yet, so
        /// the separator goes only between tokens and never before the first.
        /// </summary>
        internal static string JoinTokens(List<ErrorReport> tokens)
        {
            string text = Localization.StringTable.GetString10();
            foreach (ErrorReport token in tokens)
            {
                if (text != Localization.StringTable.GetString10())
                {
                    text += Localization.StringTable.TokenSeparator();
                }
                text += token.ToString();
            }
            return text;
        }

        private static void Fail(string message, List<ErrorReport> tokens)
        {
            // Always throws, so the code after a Fail call can assume the check passed. When
            // tokens remain, they are listed after the message.
            string text = Localization.StringTable.ErrorPrefix() + message + Localization.StringTable.MessageSuffix();
            if (tokens != null && tokens.Count > 0)
            {
                text = (text + Localization.StringTable.RemainingTokensPrefix() + JoinTokens(tokens) + Localization.StringTable.MessageSuffix());
            }
            throw new GridException(text);
        }
    }

    /// <summary>
    /// Supplies values for reference names at evaluation time: ReferenceNode calls ResolveNumber
    /// with its stored name, and each concrete context decides how names map to values.
    /// </summary>
    internal abstract class EvalContext
    {
        internal abstract double ResolveNumber(string name);
        internal abstract string ResolveText(string name);

        protected EvalContext()
        {
        }
    }
}
