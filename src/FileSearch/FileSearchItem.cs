/*
 * Evaluates named properties and functions of one file-system entry for search expressions, and
 * classifies, completes, validates and formats those names. A name is a base property or function,
 * optionally followed by typed suffixes and an expression suffix. The recursive helpers peel these
 * suffixes one at a time through by-reference keys and check the remaining base against the static
 * name tables. CreateSearchVariable gives each name a kind, which FormatDisplayValue and
 * FormatToolTipValue use to choose a rendering, while EvaluateNumeric and EvaluateText compute the
 * value from the wrapped entry. The nested input handlers collect, rewrite or validate the name
 * typed into a form, and all of them rely on the tables the static constructor fills once.
 */
#region

using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using b;
using BitCopy;
using f;
using Importing;
using MessageTexts = AppResources.MessageTexts;

#endregion

namespace FileSearch
{
    /// <summary>defines a list of properties and functions for a file system element</summary>
    internal partial class FileSearchItem : StateVariable
    {
        /// <summary>
        /// The typed suffixes: number, date, duration, size and length. The expression suffix is
        /// not included because it is always checked on its own. ResolveFunctionName uses the
        /// matched index to append the same suffix again after resolving the rest.
        /// </summary>
        private static readonly string[] k_suffixes;
        /// <summary>
        /// Help text for each base name, looked up without regard to case. Dotted names are looked
        /// up by their part up to and including the first dot.
        /// </summary>
        private static readonly Dictionary<string, string> mHelperKeys;
        /// <summary>
        /// Base names that evaluate to text. An entry ending in a dot matches any longer name that
        /// starts with it, as isKnownName and CompleteName show.
        /// </summary>
        private static readonly string[] k_propertyNames;
        /// <summary>
        /// Base names that evaluate to numbers (dates, sizes, durations and the matched flag).
        /// Dotted entries take a value after the dot.
        /// </summary>
        private static readonly string[] k_functionNames;

        /// <summary>
        /// Every evaluation below reads the path, times and attributes from this entry.
        /// </summary>
        internal FileSearchItem(FileSystemInfo fse)
        {
            Entry = fse;
        }

        /// <summary>
        /// Each recognised suffix adds its label line and recurses on the key the helper leaves
        /// behind. The base name then picks its help text, so a number-suffixed property yields the
        /// number label, a new line, and the property's help. An unknown base gives null, and
        /// Concat turns that into an empty tail.
        /// </summary>
        private static string GetDisplayNameForVariableName(string variableName)
        {
            // The expression suffix is tested first. A name ending in an expression suffix after a
            // typed suffix therefore lists the expression label above the typed one.
            if (IsVariableLikeX(ref variableName, MessageTexts.SuffixExpression())) return string.Concat(MessageTexts.LabelExpression(), Environment.NewLine, GetDisplayNameForVariableName(variableName));
            if (IsVariableLikeX(ref variableName, MessageTexts.SuffixNumber())) return string.Concat(MessageTexts.LabelNumber(), Environment.NewLine, GetDisplayNameForVariableName(variableName));
            if (IsVariableLikeX(ref variableName, MessageTexts.SuffixDate())) return string.Concat(MessageTexts.LabelDate(), Environment.NewLine, GetDisplayNameForVariableName(variableName));
            if (IsVariableLikeX(ref variableName, MessageTexts.SuffixDuration())) return string.Concat(MessageTexts.LabelDuration(), Environment.NewLine, GetDisplayNameForVariableName(variableName));
            if (IsVariableLikeX(ref variableName, MessageTexts.SuffixSize())) return string.Concat(MessageTexts.LabelSize(), Environment.NewLine, GetDisplayNameForVariableName(variableName));
            if (IsVariableLikeX(ref variableName, MessageTexts.SuffixLength())) return string.Concat(MessageTexts.LabelLength(), Environment.NewLine, GetDisplayNameForVariableName(variableName));
            // For a dotted name such as X.5 the lookup key becomes X., so every value after a
            // prefix shares that prefix's help text.
            var suffix = variableName;
            string result;
            var pos = variableName.IndexOf('.');
            if (pos >= 0)
            {
                suffix = variableName.Substring(0, pos + 1);
            }

            // On a miss TryGetValue leaves result null, which DisplayName and the tool tip then
            // return.
            mHelperKeys.TryGetValue(suffix, out result);

            return result;
        }

        /// <summary>
        /// Each access builds a new SearchVariable; none of these three is cached.
        /// </summary>
        internal static SearchVariable FlagVariable => CreateSearchVariable(MessageTexts.KeyMatched());

        internal static SearchVariable DirectoryVariable => CreateSearchVariable(MessageTexts.KeyDirectory());

        internal static SearchVariable NameVariable => CreateSearchVariable(MessageTexts.KeyName());

        /// <summary>
        /// The branches are ordered. Suffixes decide the kind before the base name is looked at,
        /// property names come before date and size prefixes, and names carrying a literal value
        /// come last. A name that matches nothing throws, so Unknown is never returned from here.
        /// </summary>
        internal static SearchVariable CreateSearchVariable(string keyName)
        {
            var variableType = SearchVariableKind.Unknown;
            var isNamed = false;

            // Each IndexOfSuffix call gets a one-element array, so any index of zero or more means
            // that single suffix matched.
            if (StringMatcher.IndexOfSuffix(keyName, true, new[] {MessageTexts.SuffixExpression()}) >= 0)
                variableType = SearchVariableKind.Text;
            else if (StringMatcher.IndexOfSuffix(keyName, true, new[] {MessageTexts.SuffixNumber()}) >= 0)
                variableType = SearchVariableKind.Number;
            else if (StringMatcher.IndexOfSuffix(keyName, true, new[] {MessageTexts.SuffixDate()}) >= 0)
                variableType = SearchVariableKind.Date;
            else if (StringMatcher.IndexOfSuffix(keyName, true, new[] {MessageTexts.SuffixDuration()}) >= 0)
                variableType = SearchVariableKind.Duration;
            else if (StringMatcher.IndexOfSuffix(keyName, true, new[] {MessageTexts.SuffixSize()}) >= 0)
                variableType = SearchVariableKind.Size;
            else if (StringMatcher.IndexOfSuffix(keyName, true, new[] {MessageTexts.SuffixLength()}) >= 0)
                variableType = SearchVariableKind.Count;
            else if (isKnownName(keyName, k_propertyNames))
                variableType = SearchVariableKind.Text;
            else if (StringMatcher.IndexOfPrefix(keyName, true,
                new[] {MessageTexts.KeyCreated(), MessageTexts.KeyAccessed(), MessageTexts.KeyModified()}) >= 0)
                variableType = SearchVariableKind.Date;
            else if (StringMatcher.IndexOfPrefix(keyName, true, new[] {MessageTexts.KeySize()}) >= 0)
                variableType = SearchVariableKind.Size;
            else if (StringMatcher.IsMatch(keyName, true, MessageTexts.KeyMatched()))
                variableType = SearchVariableKind.Flag;
            else if (StringMatcher.IndexOfMatch(keyName, true,
                new[] {MessageTexts.PrefixDate(), MessageTexts.KeyNow()}) >= 0)
            {
                // Names in this branch and the two below embed a literal value (a date, now, days,
                // time or a size unit). isNamed marks them, and SearchVariableCollector hides them
                // unless ShowObsoleteVariables is set.
                variableType = SearchVariableKind.Date;
                isNamed = true;
            }
            else if (StringMatcher.IndexOfMatch(keyName, true,
                new[] {MessageTexts.PrefixDays(), MessageTexts.PrefixTime()}) >= 0)
            {
                variableType = SearchVariableKind.Duration;
                isNamed = true;
            }
            else if (StringMatcher.IndexOfMatch(keyName, true,
                new[] {MessageTexts.PrefixKilobytes(), MessageTexts.PrefixMegabytes(), MessageTexts.PrefixGigabytes()}) >= 0)
            {
                variableType = SearchVariableKind.Size;
                isNamed = true;
            }
            else
                throw new BitCopyException(string.Concat(MessageTexts.UnknownVariableStart(), keyName, MessageTexts.UnknownVariableEnd()));

            // The last argument is always false, so variables built by this factory never have
            // IsCustom set.
            return new SearchVariable(keyName, variableType, isNamed, false);
        }

        /// <summary>
        /// Returns null for the Number, Count, Text and Flag kinds unless the name is the
        /// attributes key. It also returns null when a BitCopyException is caught, after logging
        /// it.
        /// </summary>
        internal string FormatDisplayValue(SearchVariable StateVariable)
        {
            string result = null;
            try
            {
                if (StateVariable.VariableType == SearchVariableKind.Duration)
                {
                    // The value is taken as seconds: 10,000,000 ticks make one second, so 90
                    // becomes 900,000,000 ticks, or a minute and a half. The cast to long drops
                    // fractions below one tick.
                    var ticks = (long) (SingleValue(StateVariable.Name) * 10000000);
                    var timeSpanValue = new TimeSpan(ticks);
                    // Zero and negative durations show as empty text instead of a formatted time.
                    result = timeSpanValue == TimeSpan.MinValue || timeSpanValue <= TimeSpan.Zero
                        ? string.Empty
                        : TimeFormatter.ToFriendlyTime(timeSpanValue, false);
                }
                else if (StateVariable.VariableType == SearchVariableKind.Date)
                {
                    // The seconds count from DateTime's zero point, so a value of 0 gives
                    // DateTime.MinValue, which shows as empty text.
                    var ticks = (long) (SingleValue(StateVariable.Name) * 10000000);
                    var departureDate = new DateTime(ticks, DateTimeKind.Local);
                    result = departureDate != DateTime.MinValue
                        ? departureDate.ToString(MessageTexts.DateTimeFormat())
                        : string.Empty;
                }
                else if (StateVariable.VariableType == SearchVariableKind.Size)
                {
                    // The size is truncated to a whole number before the integer format and unit
                    // are applied.
                    result = string.Concat(((long) SingleValue(StateVariable.Name)).ToString(MessageTexts.IntegerFormat()),
                        MessageTexts.SizeUnit());
                }
                else if (StringMatcher.IsMatch(StateVariable.Name, true, MessageTexts.KeyAttributes()))
                    result = Utilities.GetAttributesString(Entry.Attributes);
            }
            catch (BitCopyException efx)
            {
                // Only BitCopyException is caught here; the failure is logged and result stays
                // null. Any other exception leaves the method.
                ProjectContext.LogEvent(string.Concat(MessageTexts.CannotShowStart(), StateVariable.Name,
                    MessageTexts.CannotShowValueMiddle(), efx.Message));
            }

            return result;
        }

        /// <summary>gets the search variable's value as a string for a tool tip</summary>
        internal string FormatToolTipValue(SearchVariable StateVariable)
        {
            // Unlike FormatDisplayValue, this also renders the Number and Count kinds. It returns
            // null for Text, Flag and Unknown, which EvaluateText treats as an error.
            string result = null;
            try
            {
                if (StateVariable.VariableType == SearchVariableKind.Number)
                {
                    result = SingleValue(StateVariable.Name).ToString(MessageTexts.NumberFormat());
                }
                else if (StateVariable.VariableType == SearchVariableKind.Size)
                {
                    var size = SingleValue(StateVariable.Name);
                    // A negative size yields empty text; zero and above use the friendly size
                    // form.
                    result = size >= 0 ? Utilities.GetFriendlySize(size, 1) : string.Empty;
                }
                else if (StateVariable.VariableType == SearchVariableKind.Date)
                {
                    var ticks = (long) (SingleValue(StateVariable.Name) * 10000000);
                    var departureDate = new DateTime(ticks, DateTimeKind.Local);
                    result = departureDate != DateTime.MinValue
                        ? TimeFormatter.ToFriendlyString(departureDate)
                        : string.Empty;
                }
                else if (StateVariable.VariableType == SearchVariableKind.Count)
                {
                    // Count values are truncated to int before formatting.
                    result = ((int) SingleValue(StateVariable.Name)).ToString(MessageTexts.IntegerFormat());
                }

                else if (StateVariable.VariableType == SearchVariableKind.Duration)
                {
                    // Same conversion and zero-or-negative rule as the display form, but rendered
                    // with ToFriendlyString.
                    var ticks = (long) (SingleValue(StateVariable.Name) * 10000000);
                    var timeSpanValue = new TimeSpan(ticks);
                    result = timeSpanValue == TimeSpan.MinValue || timeSpanValue <= TimeSpan.Zero
                        ? string.Empty
                        : TimeFormatter.ToFriendlyString(timeSpanValue, false);
                }
            }
            catch (BitCopyException grx)
            {
                ProjectContext.LogEvent(string.Concat(MessageTexts.CannotShowStart(), StateVariable.Name,
                    MessageTexts.CannotShowToolTipMiddle(), grx.Message));
            }

            return result;
        }

        /// <summary>
        /// Suffix forms are tried first: each converts the text value of the remaining key, and any
        /// parse failure leaves 0. Only then is the bare key matched against date, size, flag and
        /// literal-value names, and an unmatched key always throws.
        /// </summary>
        internal override double EvaluateNumeric(string key)
        {
            double result = 0;
            // The result is the character count of the text value; a text value of ten characters
            // gives 10.
            if (IsVariableLikeX(ref key, MessageTexts.SuffixLength()))
                result = TextValue(key).Length;
            else
            {
                int suffixIndex;
                if (IsVariableLikeX(ref key, MessageTexts.SuffixNumber()))
                {
                    double resultValue;
                    // Unparsable text gives 0 instead of an error.
                    if (double.TryParse(TextValue(key), out resultValue)) result = resultValue;
                }
                else if (IsVariableLikeX(ref key, MessageTexts.SuffixDate()))
                {
                    DateTime dateValue;
                    // The text is parsed in the current culture, and a date without a zone is
                    // taken as local time.
                    if (DateTime.TryParse(TextValue(key), CultureInfo.CurrentCulture, DateTimeStyles.AssumeLocal,
                        out dateValue))
                        result = DateConverter.ToSeconds(dateValue);
                }
                else if (IsVariableLikeX(ref key, MessageTexts.SuffixDuration()))
                {
                    var text = TextValue(key);
                    TimeSpan timeSpanValue;
                    // A standard time span parses first; for example, 01:30:00 gives 5400 seconds.
                    // Otherwise the friendly parser is tried, and a tick count of zero or less
                    // leaves the result at 0.
                    if (TimeSpan.TryParse(text, CultureInfo.CurrentCulture, out timeSpanValue))
                        result = timeSpanValue.TotalSeconds;
                    else
                    {
                        var ticks = TimeFormatter.ParseFriendlyTime(text);
                        if (ticks > 0)
                        {
                            timeSpanValue = new TimeSpan(ticks);
                            result = timeSpanValue.TotalSeconds;
                        }
                    }
                }
                else if (IsVariableLikeX(ref key, MessageTexts.SuffixSize()))
                {
                    // A negative size is treated as unparsable and leaves 0.
                    var size = Utilities.ParseSize(TextValue(key));
                    if (size >= 0) result = size;
                }
                else
                {
                    // The reserved character is rejected before any base-name matching, so it can
                    // never reach the branches below.
                    if (key.Contains(MessageTexts.ReservedCharacter()))
                        throw new BitCopyException(string.Concat(MessageTexts.ReservedCharacterStart(), key,
                            MessageTexts.ReservedCharacterEnd()));

                    if (StringMatcher.IsMatch(key, true, MessageTexts.KeyModified()))
                        result = DateConverter.ToSeconds(Entry.LastWriteTime);
                    else if (StringMatcher.IsMatch(key, true, MessageTexts.KeyAccessed()))
                        result = DateConverter.ToSeconds(Entry.LastAccessTime);
                    else if (StringMatcher.IsMatch(key, true, MessageTexts.KeyCreated()))
                        result = DateConverter.ToSeconds(Entry.CreationTime);
                    else if (StringMatcher.IsMatch(key, true, MessageTexts.KeySize()))
                    {
                        try
                        {
                            // FileInfo.Length throws for a directory or a missing file. Any such
                            // exception is turned into a BitCopyException that names the path.
                            var fi = new FileInfo(Entry.FullName);
                            result = fi.Length;
                        }
                        catch (Exception)
                        {
                            throw new BitCopyException(string.Concat(MessageTexts.SizeUndefinedFor(), Entry.FullName));
                        }
                    }
                    else if (StringMatcher.IsMatch(key, true, MessageTexts.KeyMatched()))
                        result = Matched ? 1 : 0;
                    else if (IsKnownPrefix(ref key, MessageTexts.PrefixDate()))
                    {
                        // The key after the prefix must have exactly the length of one of the two
                        // formats; the short format is tried first when both have the same length.
                        var value = DateTime.MinValue;
                        try
                        {
                            var monthdayYear = MessageTexts.LongDateFormat();
                            var yearMonthDay = MessageTexts.ShortDateFormat();
                            if (key.Length == yearMonthDay.Length)
                                value = DateTime.ParseExact(key, yearMonthDay, CultureInfo.InvariantCulture);
                            else if (key.Length == monthdayYear.Length)
                                value = DateTime.ParseExact(key, monthdayYear, CultureInfo.InvariantCulture).Date;

                            // This assignment runs even when neither length matched and value is
                            // still MinValue; the throw below then replaces the outcome.
                            result = DateConverter.ToSeconds(value);
                        }
                        catch
                        {
                            // Resetting value here routes both parse failures and unmatched
                            // lengths to the same exception below.
                            value = DateTime.MinValue;
                        }

                        if (value == DateTime.MinValue)
                            throw new BitCopyException(string.Concat(MessageTexts.InvalidDateStart(), key, MessageTexts.UsageHintEnd()));
                    }
                    else if (StringMatcher.IsMatch(key, true, MessageTexts.KeyNow()))
                        result = DateConverter.ToSeconds(DateTime.Now);
                    else if (IsKnownPrefix(ref key, MessageTexts.PrefixDays()))
                    {
                        // The day count must be an int; for example, 3 gives 259,200 seconds.
                        // Negative counts parse and give negative seconds.
                        try
                        {
                            // total seconds of x days
                            result = new TimeSpan(int.Parse(key), 0, 0, 0).TotalSeconds;
                        }
                        catch
                        {
                            throw new BitCopyException(string.Concat(MessageTexts.InvalidDayCountStart(), key, MessageTexts.UsageHintEnd()));
                        }
                    }
                    else if (IsKnownPrefix(ref key, MessageTexts.PrefixTime()))
                    {
                        // The format is chosen by the digit count: 2, 4, 6, or more than 7.
                        // Lengths of 0, 1, 3, 5 and 7 pass an empty format to the parser, and any
                        // parser exception becomes a BitCopyException.
                        string TimeParseCode = string.Empty;
                        if (key.Length == 2)
                            TimeParseCode = MessageTexts.HourFormat();
                        else if (key.Length == 4)
                            TimeParseCode = MessageTexts.HourMinuteFormat();
                        else if (key.Length == 6)
                            TimeParseCode = MessageTexts.HourMinuteSecondFormat();
                        else if (key.Length > 7)
                            TimeParseCode = MessageTexts.FullTimeFormat();

                        try
                        {
                            result = TimeSpanParser.ParseTimeOfDay(key, TimeParseCode).TotalSeconds;
                        }
                        catch
                        {
                            throw new BitCopyException(string.Concat(MessageTexts.BadTimeFormatStart(), key, MessageTexts.UsageHintEnd()));
                        }
                    }
                    else if ((suffixIndex = IsKnownPrefixIndex(ref key, MessageTexts.PrefixKilobytes(),
                        MessageTexts.PrefixMegabytes(), MessageTexts.PrefixGigabytes())) >= 0)
                    {
                        // suffixIndex follows the order of the three prefixes passed above, so 5
                        // gives 5,120 bytes at index 0, 5,242,880 at index 1 and 5,368,709,120 at
                        // index 2.
                        try
                        {
                            result = long.Parse(key) * 1024d;
                            if (suffixIndex == 1)
                                result *= 1024d;
                            else if (suffixIndex == 2)
                                result *= (1024d * 1024d);
                        }
                        catch
                        {
                            throw new BitCopyException(string.Concat(MessageTexts.BadSizeFormatStart(), key, MessageTexts.UsageHintEnd()));
                        }
                    }
                    else
                        throwBadPropertyName(key);
                }
            }

            return result;
        }

        /// <summary>
        /// Splits the path before looking at the key, so a path that cannot be split fails for
        /// every key. The NotAvailable default is never returned, because each branch either
        /// assigns result or throws.
        /// </summary>
        internal override string EvaluateText(string key)
        {
            var result = MessageTexts.NotAvailable();
            var fullname = Entry.FullName;
            var directoryName = string.Empty;
            var nameAndExtension = string.Empty;
            var extension = string.Empty;
            try
            {
                nameAndExtension = Path.GetFileName(fullname);
                extension = Path.GetExtension(fullname);
                // For C:\a\b.txt, the name is b.txt, the extension is .txt and the directory is
                // C:\a. The directory is the full name minus the file name, with trailing
                // backslashes trimmed.
                directoryName = fullname.Substring(0, fullname.Length - nameAndExtension.Length).TrimEnd('\\');
            }
            catch (Exception)
            {
                throw new BitCopyException(string.Concat(MessageTexts.SplitPathFailedStart(), fullname, MessageTexts.ClosingMark()));
            }

            if (IsVariableLikeX(ref key, MessageTexts.SuffixExpression()))
            {
                // An expression-suffixed name is rendered as the tool tip text of the variable
                // built from the remaining key. CreateSearchVariable throws for unknown names.
                var stateVariable = CreateSearchVariable(key);
                result = FormatToolTipValue(stateVariable);
                // Null means the kind has no tool tip form or formatting failed, so it is reported
                // as an error rather than returned.
                if (result == null)
                    throw new BitCopyException(string.Concat(MessageTexts.NoToolTipValueStart(), key, MessageTexts.NoToolTipValueEnd()));
            }
            else
            {
                if (key.Contains(MessageTexts.ReservedCharacter()))
                    throw new BitCopyException(string.Concat(MessageTexts.ReservedCharacterStart(), key,
                        MessageTexts.ReservedCharacterEnd()));

                // Keys are compared by StringMatcher.IsMatch with its true flag, and the first
                // match wins.
                if (StringMatcher.IsMatch(key, true, MessageTexts.KeyName())) result = nameAndExtension;
                else if (StringMatcher.IsMatch(key, true, MessageTexts.KeyFullName())) result = fullname;
                else if (StringMatcher.IsMatch(key, true, MessageTexts.KeyExtension())) result = extension;
                else if (StringMatcher.IsMatch(key, true, MessageTexts.KeyDirectory())) result = directoryName;
                else if (StringMatcher.IsMatch(key, true, MessageTexts.KeyAttributes())) result = Utilities.FormatAttributes(Entry.Attributes);
                else
                    throwBadPropertyName(key);
            }

            return result;
        }

        /// <summary>
        /// Never returns normally. The message depends on whether the lowercased key is a valid
        /// name: a known name that needs a value, or an unknown property.
        /// </summary>
        private static bool throwBadPropertyName(string key)
        {
            throw new BitCopyException(
                IsValidName(key.ToLower())
                    ? string.Concat(MessageTexts.RequiresValueStart(), key, MessageTexts.RequiresValueEnd())
                    : string.Concat(MessageTexts.UnknownPropertyStart(), key, MessageTexts.UsageHintEnd()));
        }

        /// <summary>
        /// The key is passed by reference, and callers continue with whatever the helper leaves in
        /// it; the recursive name checks rely on this.
        /// </summary>
        private static bool IsVariableLikeX(ref string key, params string[] suffixes)
        {
            return Utilities.IsMatch(ref key, suffixes);
        }

        private static int IsVariableLikeXIndex(ref string key, params string[] suffixes)
        {
            return Utilities.IsMatchIndex(ref key, suffixes);
        }

        private static bool IsKnownPrefix(ref string key, params string[] prefixes)
        {
            return Utilities.isLikePrefix(ref key, prefixes);
        }

        private static int IsKnownPrefixIndex(ref string key, params string[] prefixes)
        {
            return Utilities.isLikePrefixIndex(ref key, prefixes);
        }

        /// <summary>
        /// Property resolution is tried first. Only when it returns the key unchanged is function
        /// resolution tried.
        /// </summary>
        private static string NextRelatedLookupName(string givenKey)
        {
            var result = ResolvePropertyName(givenKey);
            if (result == givenKey)
                result = ResolveFunctionName(givenKey);
            return result;
        }

        /// <summary>
        /// This and ResolveFunctionName call each other. An expression suffix wraps a function
        /// form, and a typed suffix wraps a property form. Each suffix is re-appended after its
        /// inner part is completed.
        /// </summary>
        private static string ResolvePropertyName(string givenKey)
        {
            var key = givenKey;
            if (!IsVariableLikeX(ref key, MessageTexts.SuffixExpression()))
                return CompleteName(key, k_propertyNames);

            return string.Concat(ResolveFunctionName(key), MessageTexts.SuffixExpression());
        }

        private static string ResolveFunctionName(string givenKey)
        {
            var key = givenKey;
            // The index selects the same suffix from k_suffixes to put back after the inner name.
            var index = IsVariableLikeXIndex(ref key, k_suffixes);
            if (index >= 0)
                return string.Concat(ResolvePropertyName(key), k_suffixes[index]);
            return CompleteName(key, k_functionNames);
        }

        /// <summary>
        /// Returns the table's own spelling of the key, or the key unchanged when nothing matches
        /// or it contains '#'. The first table entry that matches wins.
        /// </summary>
        private static string CompleteName(string key, string[] m)
        {
            var result = key;
            if (!key.Contains('#'))
                foreach (var gg in m)
                {
                    // A dotted entry matches a longer key that starts with it. The entry's
                    // spelling is kept and the text after the key's first dot is appended, so
                    // entry X. with key x.12 gives X.12.
                    if (gg.Last() == '.' && key.StartsWith(gg, true, CultureInfo.CurrentCulture) &&
                        key.Length > gg.Length)
                    {
                        var suffixIndex = key.IndexOf('.');
                        var suffixBody = key.Substring(suffixIndex + 1);
                        result = $"{gg}{suffixBody}";
                        break;
                    }

                    // An undotted entry replaces the key with the entry itself when
                    // StringMatcher.IsMatch accepts it.
                    if (StringMatcher.IsMatch(gg, true, key))
                    {
                        result = gg;
                        break;
                    }
                }

            return result;
        }

        /// <summary>
        /// A name is valid in either of the two forms that the mutually recursive checks below
        /// accept.
        /// </summary>
        internal static bool IsValidName(string key)
        {
            return isAutoComplete(key) || isVariableAbleToComplete(key);
        }

        /// <summary>
        /// Without an expression suffix, the key must be a property name. With one, the rest must
        /// be a function form.
        /// </summary>
        private static bool isAutoComplete(string key)
        {
            if (!IsVariableLikeX(ref key, MessageTexts.SuffixExpression()))
                return isKnownName(key, k_propertyNames);
            return isVariableAbleToComplete(key);
        }

        /// <summary>
        /// Without a typed suffix, the key must be a function name. With one, the rest must be a
        /// property form. Each call gets the key as the helper left it.
        /// </summary>
        private static bool isVariableAbleToComplete(string key)
        {
            if (!IsVariableLikeX(ref key, k_suffixes))
                return isKnownName(key, k_functionNames);
            return isAutoComplete(key);
        }

        /// <summary>
        /// Any '#' in the key makes it unknown. Dotted entries require extra text after the prefix,
        /// and other entries use StringMatcher.IsMatch.
        /// </summary>
        private static bool isKnownName(string key, string[] m)
        {
            var result = false;
            if (!key.Contains('#'))
                foreach (var gg in m)
                    if (gg.Last() == '.'
                        ? key.StartsWith(gg, true, CultureInfo.CurrentCulture) && key.Length > gg.Length
                        : StringMatcher.IsMatch(gg, true, key))
                    {
                        result = true;
                        break;
                    }

            return result;
        }

        /// <summary>
        /// All four tables are built here, before any static member of the class runs, so the name
        /// checks above never see them unset.
        /// </summary>
        static FileSearchItem()
        {
            k_suffixes = new[]
            {
                MessageTexts.SuffixNumber(), MessageTexts.SuffixDate(), MessageTexts.SuffixDuration(),
                MessageTexts.SuffixSize(), MessageTexts.SuffixLength()
            };
            // Keyed without regard to case, so lookups in GetDisplayNameForVariableName need no
            // lowercasing.
            mHelperKeys = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
            {
                {MessageTexts.KeyName(), MessageTexts.HelpName()},
                {MessageTexts.KeyFullName(), MessageTexts.HelpFullName()},
                {MessageTexts.KeyExtension(), MessageTexts.HelpExtension()},
                {MessageTexts.KeyDirectory(), MessageTexts.HelpDirectory()},
                {MessageTexts.KeyAttributes(), MessageTexts.HelpAttributes()},
                {MessageTexts.KeyModified(), MessageTexts.HelpModified()},
                {MessageTexts.KeyAccessed(), MessageTexts.HelpAccessed()},
                {MessageTexts.KeyCreated(), MessageTexts.HelpCreated()},
                {MessageTexts.KeySize(), MessageTexts.HelpSize()},
                {MessageTexts.PrefixDate(), MessageTexts.HelpDatePrefix()},
                {MessageTexts.KeyNow(), MessageTexts.HelpNow()},
                {MessageTexts.PrefixDays(), MessageTexts.HelpDays()},
                {MessageTexts.PrefixTime(), MessageTexts.HelpTime()},
                {MessageTexts.PrefixKilobytes(), MessageTexts.HelpKilobytes()},
                {MessageTexts.PrefixMegabytes(), MessageTexts.HelpMegabytes()},
                {MessageTexts.PrefixGigabytes(), MessageTexts.HelpGigabytes()},
                {MessageTexts.KeyMatched(), MessageTexts.HelpMatched()}
            };
            k_propertyNames = new[]
            {
                MessageTexts.KeyName(), MessageTexts.KeyFullName(), MessageTexts.KeyDirectory(),
                MessageTexts.KeyExtension(), MessageTexts.KeyAttributes()
            };
            k_functionNames = new[]
            {
                MessageTexts.KeyModified(), MessageTexts.KeyAccessed(), MessageTexts.KeyCreated(),
                MessageTexts.KeySize(), MessageTexts.PrefixDate(), MessageTexts.KeyNow(), MessageTexts.PrefixDays(),
                MessageTexts.PrefixTime(), MessageTexts.PrefixKilobytes(), MessageTexts.PrefixMegabytes(),
                MessageTexts.PrefixGigabytes(), MessageTexts.KeyMatched()
            };
        }

        /// <summary>search filter that recognises the property and function names of a file system element</summary>
        internal class ScopedSearchFilter : SearchFilterBase
        {
            /// <summary>
            /// Both options go unchanged to the base filter.
            /// </summary>
            internal ScopedSearchFilter(bool firstOption, bool secondOption) : base(firstOption, secondOption)
            {
            }

            internal override SearchFilterBase Clone()
            {
                // The clone carries only the two options.
                return new ScopedSearchFilter(GetFirstOption(), GetSecondOption());
            }

            internal override bool IsVariableName(string key)
            {
                // Function forms count as variable names, and property forms as simple names.
                return isVariableAbleToComplete(key);
            }

            internal override bool IsSimpleName(string key)
            {
                return isAutoComplete(key);
            }
        }

        /// <summary>a named property or function of a file system element</summary>
        internal class SearchVariable : IToolTipDisplayer
        {
            /// <summary>
            /// Full name including any suffixes; the collector compares it to avoid duplicates.
            /// </summary>
            internal string Name;
            internal SearchVariableKind VariableType;
            /// <summary>
            /// Set for names that embed a literal value.
            /// </summary>
            internal bool SpecialName;
            internal bool IsCustom;

            internal SearchVariable(string name,
                SearchVariableKind variableType, bool Special = false, bool custom = false)
            {
                Name = name;
                this.VariableType = variableType;
                SpecialName = Special;
                IsCustom = custom;
            }

            /// <summary>
            /// Computed on each access and may be null when the base name has no help entry.
            /// </summary>
            internal string DisplayName => GetDisplayNameForVariableName(Name);

            internal bool IsPlainKind => VariableType == SearchVariableKind.Text;

            /// <summary>
            /// True only for Count, Number, Date, Duration, Size and Flag.
            /// </summary>
            internal bool IsTypedKind => !IsPlainKind && VariableType != SearchVariableKind.Unknown;

            public override string ToString()
            {
                return Name;
            }

            public string GetToolTipText()
            {
                return DisplayName;
            }
        }

        /// <summary>
        /// Count is assigned to length-suffixed names; Unknown is the default and is never produced
        /// by CreateSearchVariable.
        /// </summary>
        internal enum SearchVariableKind
        {
            Unknown = 0,
            Text = 1,
            Count = 2,
            Number = 3,
            Date = 4,
            Duration = 5,
            Size = 6,
            Flag = 7
        }

        /// <summary>collects the search variables named in an input</summary>
        internal class SearchVariableCollector : SearchInputBase
        {
            /// <summary>
            /// Variables found so far, in the order they were first seen.
            /// </summary>
            internal List<SearchVariable> results;
            internal bool ShowObsoleteVariables;

            protected override void HandleValue(string term, ModifyForm form)
            {
                // A term already present under a matching name is skipped. Unknown terms make
                // CreateSearchVariable throw, and that exception is swallowed, so they are simply
                // not collected.
                if (results.Find(x => StringMatcher.IsMatch(x.Name, true, term)) == null)
                    try
                    {
                        var variable = CreateSearchVariable(term);
                        // Names with SpecialName set are left out unless ShowObsoleteVariables is
                        // on.
                        if (ShowObsoleteVariables || !variable.SpecialName)
                            results.Add(variable);
                    }
                    catch (BitCopyException)
                    {
                    }
            }

            public SearchVariableCollector()
            {
                results = new List<SearchVariable>();
            }
        }

        /// <summary>writes the completed variable name back to the input</summary>
        internal class SearchTargetWriter : SearchInputBase
        {
            internal string termToMatch;

            protected override void HandleValue(string term, ModifyForm form)
            {
                // Writes the completed name back to whichever of the two form types supplied it;
                // other form types are left untouched.
                var properName = NextRelatedLookupName(term);
                if (!string.IsNullOrEmpty(properName))
                {
                    if (form is BookmarkingForm fso)
                        fso.CommandText = properName;
                    else if (form is ElementProjectionData cmd)
                        cmd.ElementStateVariable = properName;

                    // StringMatcher.Replace is called with the completed name as both arguments
                    // and CurrentCultureIgnoreCase. An empty or whitespace term is left as it is.
                    if (!string.IsNullOrWhiteSpace(termToMatch))
                        termToMatch = StringMatcher.Replace(termToMatch, properName, properName,
                            StringComparison.CurrentCultureIgnoreCase);
                }
            }

            public SearchTargetWriter()
            {
                termToMatch = string.Empty;
            }
        }

        /// <summary>reads the expression text of an input and hands it on</summary>
        internal abstract partial class SearchInputBase : BaseQuestion
        {
            /// <summary>
            /// The text comes from CommandText or ElementStateVariable depending on the form type.
            /// Other form types and empty text never reach HandleValue.
            /// </summary>
            internal override void ProcessInput(ModifyForm form)
            {
                var describer = string.Empty;
                if (form is BookmarkingForm eph) describer = eph.CommandText;
                else if (form is ElementProjectionData qfe) describer = qfe.ElementStateVariable;

                if (!string.IsNullOrEmpty(describer))
                {
                    HandleValue(describer, form);
                }
            }
        }

        /// <summary>validates a search expression and reports the first invalid part</summary>
        internal class SearchExpressionValidator : SearchInputBase
        {
            /// <summary>
            /// Peels one suffix per call and checks that the remainder is the right form: a
            /// function form under an expression suffix, a property form under a typed suffix. Only
            /// a bare base reaches the '#' and name checks.
            /// </summary>
            private static void checkRoot(string commandLine)
            {
                var work = commandLine;
                if (IsVariableLikeX(ref work, MessageTexts.SuffixExpression()))
                {
                    if (!isVariableAbleToComplete(work))
                        throw new BitCopyException(string.Concat(work, MessageTexts.NotFunctionEnd()));

                    checkRoot(work);
                }
                else
                {
                    // This order differs from k_suffixes, and index refers to this local array,
                    // which supplies the suffix named in the error message.
                    var names = new[]
                    {
                        MessageTexts.SuffixSize(), MessageTexts.SuffixDate(), MessageTexts.SuffixNumber(),
                        MessageTexts.SuffixDuration(), MessageTexts.SuffixLength()
                    };
                    var index = IsVariableLikeXIndex(ref work, names);
                    if (index >= 0)
                    {
                        if (!isAutoComplete(work))
                            throw new BitCopyException(string.Concat(work, MessageTexts.InvalidSuffixMiddle(), names[index], MessageTexts.ClosingMark()));

                        checkRoot(work);
                    }
                    else
                    {
                        // Everything from the last '#' onward is quoted as the illegal part.
                        var lastIndexOfPound = commandLine.LastIndexOf('#');
                        if (lastIndexOfPound >= 0)
                        {
                            var illegal = commandLine.Substring(lastIndexOfPound);
                            throw new BitCopyException(string.Concat(commandLine, MessageTexts.IllegalCharacterMiddle(), illegal, MessageTexts.ClosingMark()));
                        }

                        if (!IsValidName(commandLine))
                            throw new BitCopyException(string.Concat(MessageTexts.UnknownPropertyStart(), commandLine, MessageTexts.UsageHintEnd()));
                    }
                }
            }

            protected override void ValidateExpression(string commandLine, ModifyForm form)
            {
                // Any BitCopyException from the check goes to the caller unchanged.
                checkRoot(commandLine);
            }
        }
    }
}
