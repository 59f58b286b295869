/*
 * Turns a filter condition written as text into a Comparison object that can be evaluated again
 * and again against an EvalContext. Parse passes the trimmed text to Tokenize, which peels off one
 * QueryToken at a time and recurses on the remainder. BuildComparison then finds the single
 * operator token, builds an operand from the tokens on each side, and compiles the right side into
 * a Regex when the operator is Regex. Any malformed input ends in a GridException built by Fail,
 * carrying the tokens recognized so far. Comparison.Matches applies the operator using the
 * case-sensitivity setting held in SearchOptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using App.Binding;
using App.Tree;
using BitCopy.Items;
using Localization;
using Support;
using SearchOptions = App.Tree.ColumnFilters.MatchOptions;

namespace App.Binding
{
    /*
     * Лексема, входящая в условие фильтра: вид лексемы и, для имён
     * и констант, её значение
     */
    internal class QueryToken
    {
        internal ResourceKind Kind;
        /// <summary>
        /// Null for operator tokens made with the one-argument constructor; ToString uses that to
        /// decide whether to append a value.
        /// </summary>
        internal string Value;

        /* 
         * Создать лексему
         */
        internal QueryToken(ResourceKind kind)
        {
            Kind = kind;
        }
        /* 
         * Создать лексему-константу
         */
        internal QueryToken(ResourceKind kind, string value)
        {
            Kind = kind;
            Value = value;
        }

        /// <summary>
        /// Unlisted kinds fall back to the initial StringTable.GetString10() text. The operator
        /// strings here are the same ones Tokenize matches, so a rendered condition uses the same
        /// operator spelling the parser accepts.
        /// </summary>
        internal static string KindToText(ResourceKind kind)
        {
            string text = StringTable.GetString10();
            switch (kind)
            {
                case ResourceKind.Equal:
                    text = StringTable.ftj();
                    break;
                case ResourceKind.NotEqual:
                    text = StringTable.ftk();
                    break;
                case ResourceKind.Field:
                    text = StringTable.ftm();
                    break;
                case ResourceKind.Literal:
                    text = StringTable.hle();
                    break;
                case ResourceKind.Contains:
                    text = StringTable.hlf();
                    break;
                case ResourceKind.StartsWith:
                    text = StringTable.hlg();
                    break;
                case ResourceKind.EndsWith:
                    text = StringTable.hlh();
                    break;
                case ResourceKind.Regex:
                    text = StringTable.hli();
                    break;
            }

            return text;
        }
        /*
         * Выводит лексему 
         */
        public override string ToString()
        {
            // Used by JoinTokens for error messages. A token whose Value is null or empty prints
            // as its kind text alone.
            return !TextHelper.IsNullOrEmpty(Value) ? KindToText(Kind) + StringTable.ftn() + Value : KindToText(Kind);
        }
    }
}

namespace App.Tree
{
    /*
     * Операнд условия фильтра
     */
    internal abstract class Operand : NodeBase
    {
        /// <summary>
        /// Returns the text that Comparison compares. Field operands read it from the context;
        /// constants return fixed text.
        /// </summary>
        internal abstract string Evaluate(EvalContext context);

        /// <summary>
        /// Rebuilds the operand's source-like text behind the given prefix; Comparison.Render joins
        /// both sides this way.
        /// </summary>
        internal abstract string Render(string prefix);
    }
}

namespace BitCopy.Items
{
    /*
     * Операнд-поле, значение которого берётся из контекста вычисления
     */
    internal class FieldOperand : Operand
    {
        private string fieldName = StringTable.hdw();

        internal FieldOperand(string name)
        {
            SetFieldName(name);
        }

        internal override string Evaluate(EvalContext context)
        {
            // The value is looked up by name in the context on every evaluation, so each call
            // reflects the current row or item.
            return context.ResolveText(GetFieldName());
        }

        internal string GetFieldName()
        {
            return fieldName;
        }

        private void SetFieldName(string name)
        {
            fieldName = name;
        }

        /// <summary>
        /// The comparison ignores case because its third argument is true. On a match the stored
        /// spelling is replaced by the given one, e.g. "$size" becomes "$Size"; any other name
        /// leaves it unchanged.
        /// </summary>
        internal void SetFieldIfMatches(string name)
        {
            if (string.Compare(GetFieldName(), name, true) == 0)
            {
                SetFieldName(name);
            }
        }

        internal override string Render(string prefix)
        {
            return prefix + StringTable.frv() + GetFieldName();
        }
    }

    /*
     * Операнд-константа
     */
    internal class LiteralOperand : Operand
    {
        internal string Literal = StringTable.GetString10();

        internal LiteralOperand(string literal)
        {
            Literal = literal;
        }

        internal override string Evaluate(EvalContext context)
        {
            // The context is ignored; the same constant is returned for every item.
            return Literal;
        }

        internal override string Render(string prefix)
        {
            return prefix + StringTable.jkd() + Literal + StringTable.GetString121();
        }
    }

    /*
     * Операнд-регулярное выражение
     */
    internal class RegexOperand : Operand
    {
        /// <summary>
        /// Compiled once in BuildComparison with the case option already applied, so Matches does
        /// not apply case handling again.
        /// </summary>
        internal Regex Pattern;
        internal string Source = string.Empty;

        internal RegexOperand(string source, Regex pattern)
        {
            Source = source;
            Pattern = pattern;
        }

        internal override string Evaluate(EvalContext context)
        {
            // Returns only the pattern text. Matching goes through Pattern in Comparison.Matches,
            // not through this value.
            return Source;
        }

        internal override string Render(string prefix)
        {
            return prefix + StringTable.jkd() + Source + StringTable.GetString121();
        }
    }
}

namespace App.Binding
{
    internal static class QueryParser
    {
        internal const char QuoteChar = '"';

        /*
         * Принимает выражение и формирует объект сравнения
         * для возможности быстрого расчета.
         * Возвращает null, если выражение пусто
         */
        internal static Comparison Parse(string expression, SearchOptions options)
        {
            // Stays null for null, empty or whitespace-only input, so callers must treat null as
            // "no filter".
            Comparison result = null;
            if (!TextHelper.IsNullOrWhiteSpace(expression))
            {
                var tokens = new List<QueryToken>();
                /* 
                 * Парсить выражение в группы лексем, которые подходят к компонентам
                 * сравнения
                 */
                Tokenize(expression, tokens);
                /*
                 * Превратить список выделенных компонентов в
                 * объект, который позволяет быстро вычислять выражение
                 */
                result = BuildComparison(tokens, options);
                if (tokens.Count > 0)
                {
                    Fail(StringTable.fto(), tokens);
                }
            }

            return result;
        }

        /*
         * Обработать список выделенных лексем и вернуть объект сравнения
         */
        private static Comparison BuildComparison(List<QueryToken> tokens, SearchOptions options)
        {
            // Expects a flat list of the form operand, operator, operand. On success it clears the
            // caller's list, which is how Parse sees that every token was used.
            Comparison comparison = null;
            if (tokens.Count > 0)
            {
                var operatorCount = 0;
                QueryToken opToken = null;
                var opIndex = 0;

                // Counts the operator tokens and remembers the position of the last one. For
                // [Field $a, Equal, Literal x] the count is 1 and opIndex is 1.
                for (int i = 0; i < tokens.Count; i++)
                {
                    QueryToken token = tokens[i];
                    if (token.Kind == ResourceKind.Equal || token.Kind == ResourceKind.NotEqual || token.Kind == ResourceKind.Contains || token.Kind == ResourceKind.StartsWith || token.Kind == ResourceKind.EndsWith || token.Kind == ResourceKind.Regex)
                    {
                        operatorCount++;
                        opToken = token;
                        opIndex = i;
                    }
                }

                // Fail always throws, so the code below can rely on exactly one operator and a
                // non-null opToken.
                if (operatorCount == 0)
                {
                    Fail(StringTable.fts(), tokens);
                }

                if (operatorCount > 1)
                {
                    Fail(StringTable.ftt(), tokens);
                }

                /*
                 * Вычислить операнды
                 */
                var leftTokens = tokens.GetRange(0, opIndex);
                // Takes everything after the operator. With 3 tokens and opIndex 1 this is
                // GetRange(2, 1), i.e. just the literal.
                var rightTokens = tokens.GetRange(opIndex + 1, tokens.Count - opIndex - 1);
                // BuildOperand returns null for an empty side, so a condition that begins or ends
                // with the operator fails just below, with the operator named in the message.
                var left = BuildOperand(leftTokens, options);
                var right = BuildOperand(rightTokens, options);
                if (left == null)
                {
                    Fail(StringTable.ftv() + opToken, tokens);
                }

                if (right == null)
                {
                    Fail(StringTable.ftw() + opToken, tokens);
                }

                /*
                 * Если лексема соответствует регулярному выражению, переделать
                 * правый операнд в регулярное выражение
                 */
                if (opToken.Kind == ResourceKind.Regex)
                {
                    // A regular expression can only come from a quoted constant. A field on the
                    // right side is rejected rather than read at evaluation time.
                    if (right is LiteralOperand literal)
                    {
                        Regex regex = null;
                        try
                        {
                            // A pattern that does not compile throws from the Regex constructor.
                            // The catch turns that into a Fail message showing the pattern text.
                            regex = new Regex(literal.Literal, options.IsCaseSensitive() ? RegexOptions.None : RegexOptions.IgnoreCase);
                        }
                        catch (Exception)
                        {
                            Fail(StringTable.hlj() + literal.Literal, tokens);
                        }

                        right = new RegexOperand(literal.Literal, regex);
                    }
                    else
                    {
                        Fail(StringTable.hlk() + opToken, tokens);
                    }
                }

                /*
                 * Выбрать объект для вычисления выражения
                 */
                comparison = new Comparison(left, opToken.Kind, right, options);
                // The sublists from GetRange are copies, so this clear is what empties the list
                // Parse checks.
                tokens.Clear();
            }

            return comparison;
        }

        /*
         * Производит конвертацию списка лексем в операнд для вычисления выражения
         * Возвращает null, если список пуст
         */
        private static Operand BuildOperand(List<QueryToken> tokens, SearchOptions options)
        {
            // An operand must be exactly one Field or Literal token. An empty list yields null and
            // leaves the reporting to the caller.
            Operand operand = null;
            if (tokens.Count == 1)
            {
                switch (tokens[0].Kind)
                {
                    case ResourceKind.Field:
                    {
                        var name = tokens[0].Value;
                        // When the options restrict names, an unknown field throws
                        // UnknownNameException instead of GridException, so callers can tell the
                        // two errors apart.
                        if (!options.RestrictsNames() || options.KnowsName(name))
                        {
                            operand = new FieldOperand(name);
                        }
                        else
                        {
                            throw new UnknownNameException(name);
                        }

                        break;
                    }
                    case ResourceKind.Literal:
                        operand = new LiteralOperand(tokens[0].Value);
                        break;
                    default:
                        // Reached when an operator token stands alone on one side.
                        Fail(string.Format(StringTable.fuc(), tokens[0]), tokens);
                        break;
                }
            }
            else if (tokens.Count > 1)
            {
                // More than one token on a side, e.g. two constants in a row, is rejected.
                Fail(StringTable.hll(), tokens);
            }

            tokens.Clear();
            return operand;
        }

        /*
         * Собирает строку из списка лексем
         */
        internal static string JoinTokens(List<QueryToken> tokens)
        {
            // Builds the token texts into one string, with the separator string inserted between
            // tokens.
            var s = StringTable.GetString10();
            foreach (QueryToken token in tokens)
            {
                if (s != StringTable.GetString10())
                {
                    s +=  StringTable.fud();
                }

                s += token;
            }

            return s;
        }

        /*
         * Формирует сообщение об ошибке и выбрасывает исключение с заготовленным сообщением.
         * tokens - необязательное. Если задано, в сообщение добавляется перечисление
         * лексем, распознанных до возникновения ошибки
         */
        private static void Fail(string message, List<QueryToken> tokens)
        {
            // Never returns. Every caller relies on that to stop processing at the first error.
            var s2 = StringTable.fue() + message + StringTable.fox();
            if (tokens != null && tokens.Count > 0)
            {
                s2 = s2 + StringTable.fuf() + JoinTokens(tokens) + StringTable.fox();
            }

            throw new GridException(s2);
        }

        /*
         * Проверяет допустимость символа в идентификаторе имён фильтров
         */
        private static bool IsNameChar(char c)
        {
            // The allowed characters are letters, digits, '.', '#' and the apostrophe; anything
            // else ends a field name.
            return char.IsLetterOrDigit(c) || c == '.' || c == '#' || c == '\'';
        }

        /*
         * Принимает выражение и разбирает его на лексемы
         * Найденные лексемы добавляются в заданный список (tokens)
         */
        private static void Tokenize(string expression, List<QueryToken> tokens)
        {
            /* 
             * tokens содержит список уже распознанных лексем. При вызове обработчиков, он
             * передаётся им, чтобы при необходимости вывести ошибку,
             * содержащую всё, что удалось распознать до встречи ошибочной лексемы
             */
            if (TextHelper.IsNullOrWhiteSpace(expression))
            {
                // End of recursion: nothing is left after the last token.
                return;
            }

            // Trimming on each step lets tokens be separated by any amount of whitespace.
            var s = expression.Trim();
            // Text starts a field token either with '$' or when its first space-separated word is
            // a name ColumnFilters knows.
            if (s[0] == '$' || ColumnFilters.IsKnownName(s.Split(' ')[0]))
            {
                // A one-character text here, such as a lone '$', has no name after the marker and
                // fails.
                if (s.Length < 2)
                {
                    Fail(StringTable.ftp(), tokens);
                }

                int i;
                // The first character is taken unchecked and the scan starts at index 1. For
                // "$Size=\"10\"" it stops at '=' (index 5), giving the name "$Size" with its
                // marker.
                for (i = 1; i < s.Length && (!char.IsWhiteSpace(s[i]) && IsNameChar(s[i])); i++)
                {
                    ;
                }

                var name = s.Substring(0, i);
                tokens.Add(new QueryToken(ResourceKind.Field, name));
                /*
                 * Рекурсия
                 */
                Tokenize(s.Substring(name.Length), tokens);
            }
            else if (s[0] == '"')
            {
                // Index of the closing quote in s. For "\"abc\" x" the search in "abc\" x" finds
                // 3, so num is 4, the constant is "abc" and scanning continues at index 5. There
                // is no escape syntax, so a constant cannot contain a quote.
                var num = s.Substring(1).IndexOf('"') + 1;
                // A missing closing quote gives IndexOf -1 and num 0, and fails here.
                if (s.Length < 2 || num < 1)
                {
                    Fail(StringTable.hlm(), tokens);
                }

                var s3 = s.Substring(1, num - 1);
                tokens.Add(new QueryToken(ResourceKind.Literal, s3));
                /* 
                 * Рекурсия
                 */
                Tokenize(s.Substring(num + 1), tokens);
            }
            else if (s.StartsWith(StringTable.ftj()))
            {
                // Operators are tried in this order and the first prefix match wins. The two
                // symbol operators are matched on the text as typed; the word operators below
                // compare against the lower-cased text.
                tokens.Add(new QueryToken(ResourceKind.Equal));
                Tokenize(s.Substring(StringTable.ftj().Length), tokens);
            }
            else if (s.StartsWith(StringTable.ftk()))
            {
                tokens.Add(new QueryToken(ResourceKind.NotEqual));
                Tokenize(s.Substring(StringTable.ftk().Length), tokens);
            }
            else if (s.ToLower().StartsWith(StringTable.hlf()))
            {
                tokens.Add(new QueryToken(ResourceKind.Contains));
                Tokenize(s.Substring(StringTable.hlf().Length), tokens);
            }
            else if (s.ToLower().StartsWith(StringTable.hlg()))
            {
                tokens.Add(new QueryToken(ResourceKind.StartsWith));
                Tokenize(s.Substring(StringTable.hlg().Length), tokens);
            }
            else if (s.ToLower().StartsWith(StringTable.hlh()))
            {
                tokens.Add(new QueryToken(ResourceKind.EndsWith));
                Tokenize(s.Substring(StringTable.hlh().Length), tokens);
            }
            else if (s.ToLower().StartsWith(StringTable.hli()))
            {
                tokens.Add(new QueryToken(ResourceKind.Regex));
                Tokenize(s.Substring(StringTable.hli().Length), tokens);
            }
            else
            {
                // Unlike Fail, this message carries the unrecognized remainder rather than the
                // tokens already found.
                throw new GridException(string.Concat(StringTable.hln(), s, StringTable.fox()));
            }
        }
    }
}

namespace BitCopy.Items
{
    internal class Comparison : ConditionBase
    {
        /// <summary>
        /// Case sensitivity is read from these options at every evaluation, except for Regex, whose
        /// case handling is fixed when the pattern is compiled.
        /// </summary>
        private readonly SearchOptions options;
        internal Operand Left;
        internal Operand Right;
        internal ResourceKind Operator;

        private bool IgnoreCase()
        {
            return !options.IsCaseSensitive();
        }

        /*
         * Вычислить фильтрацию с проверкой возможности применения фильтра
         */
        internal override CheckResult EvaluateSafe(EvalContext context)
        {
            // The initial NotMatched is overwritten on both paths; it only satisfies definite
            // assignment.
            var state = CheckResult.CheckState2.NotMatched;
            try
            {
                state = Matches(context) ? CheckResult.CheckState2.Matched : CheckResult.CheckState2.NotMatched;
            }
            catch (ValidationException)
            {
                // Only ValidationException is mapped to NotApplicable; any other exception from
                // evaluation propagates to the caller.
                state = CheckResult.CheckState2.NotApplicable;
            }

            return new CheckResult(state);
        }

        /*
         * Вычислить фильтрацию без проверки возможности применения фильтра
         */
        internal override bool Matches(EvalContext context)
        {
            // An operator kind not listed below leaves the result false.
            var result = false;
            switch (Operator)
            {
                case ResourceKind.Equal:
                    // The boolean third argument of string.Compare selects case-insensitive
                    // comparison.
                    result = string.Compare(Left.Evaluate(context), Right.Evaluate(context), IgnoreCase()) == 0;
                    break;
                case ResourceKind.NotEqual:
                    result = string.Compare(Left.Evaluate(context), Right.Evaluate(context), IgnoreCase()) != 0;
                    break;
                case ResourceKind.Contains:
                    // Ignoring case is done by lower-casing both sides: "Report.TXT" contains
                    // "txt" because "report.txt" contains "txt".
                    result = IgnoreCase()
                        ? Left.Evaluate(context).ToLower().Contains(Right.Evaluate(context).ToLower())
                        : Left.Evaluate(context).Contains(Right.Evaluate(context));
                    break;
                case ResourceKind.StartsWith:
                    result = IgnoreCase()
                        ? Left.Evaluate(context).ToLower().StartsWith(Right.Evaluate(context).ToLower())
                        : Left.Evaluate(context).StartsWith(Right.Evaluate(context));
                    break;
                case ResourceKind.EndsWith:
                    result = IgnoreCase()
                        ? Left.Evaluate(context).ToLower().EndsWith(Right.Evaluate(context).ToLower())
                        : Left.Evaluate(context).EndsWith(Right.Evaluate(context));
                    break;
                case ResourceKind.Regex:
                    if (Right is RegexOperand regexOperand)
                    {
                        // The pattern is matched against the left value only; the right value's
                        // text is not used here.
                        result = regexOperand.Pattern.IsMatch(Left.Evaluate(context));
                    }
                    else
                    {
                        // Only reachable if a Comparison is built with the Regex operator without
                        // going through BuildComparison, which always supplies a RegexOperand.
                        throw new GridException(StringTable.jke());
                    }

                    break;
            }

            return result;
        }

        internal Comparison(Operand left, ResourceKind op, Operand right, SearchOptions options)
        {
            Left=left;
            Operator=op;
            Right=right;
            this.options=options;
        }

        /// <summary>
        /// Places the same frv separator around the operator text from KindToText, and both
        /// operands receive the same prefix.
        /// </summary>
        internal override string Render(string prefix)
        {
            return Left.Render(prefix) + StringTable.frv() + QueryToken.KindToText(Operator) + StringTable.frv() + Right.Render(prefix);
        }

        /// <summary>
        /// Visits the comparison itself first, then the left operand, then the right one.
        /// </summary>
        internal override void Accept(IVisitor visitor)
        {
            base.Accept(visitor);
            Left.Accept(visitor);
            Right.Accept(visitor);
        }
    }
}
