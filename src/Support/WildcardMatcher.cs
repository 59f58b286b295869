using System;

using BitCopy;
using Localization;

namespace Support {
    /// <summary>
    /// Matches file names against DOS-style patterns as a set of pattern states advanced one name
    /// character at a time.
    /// </summary>
    internal static class WildcardMatcher {
        /// <summary>
        /// Both state arrays grow by doubling when nearly full, so this is only a starting size.
        /// </summary>
        private const int MAX_SETS = 16;                    // initial number of node sets
        private const char PATTERN_WILD = '>';              // any run of characters, not past the last dot
        private const char PATTERN_STRING = '<';            // one character other than a dot
        private const char PATTERN_CHAR = '"';              // a dot, or the end of the name

        /// <summary>
        ///  Pattern match path name for filtering purpose 
        /// </summary>
        /// <param name="pattern">Wildcard pattern</param>
        /// <param name="path">Source object</param>
        internal static bool IsWildcardMatch(string pattern, string path) {
            int pathIndex = 0, patternIndex = 0, length = 0, previousIndex = 0, newCount = 0, matchIndex = 0, previousCount = 0;
            char pathChar = '\0';
            char patternChar = '\0';
            int[] previousStates = new int[MAX_SETS];
            int[] currentStates = new int[MAX_SETS];
            int finalState = 0, currentState = 0;
            bool endOfPath = false;

            //
            // Null and empty strings match nothing
            //
            if (path == null || path.Length == 0 ||
                pattern == null || pattern.Length == 0) {
                return false;
            }

            // Two fixed patterns match any non-empty name without running the state machine.
            if (pattern.Equals(StringTable.ftf()) || pattern.Equals(StringTable.ggz())) {
                return true;
            }

            // string ends with pattern case specifically supported for optimization
            if (pattern[0] == '*' && pattern.IndexOf('*', 1) == -1) {
                var suffixLength = pattern.Length - 1;
                if (path.Length >= suffixLength &&
                   0 == string.Compare(pattern, 1, path, path.Length - suffixLength, suffixLength, StringComparison.OrdinalIgnoreCase)) {
                    return true;
                }
            }

            //
            // Initialize set with first node
            //

            previousStates[0] = 0;
            previousCount = 1;
            pathIndex = 0;
            // States are stored as twice the pattern offset; the odd value after a '*' node means
            // "past the wildcard". For a pattern of 5 characters the final state is 10.
            finalState = pattern.Length * 2;

            //
            // Until the input string is exhausted
            // march appropiate pattern nodes along the
            // input string.
            //

            while (!endOfPath) {
                //
                // If there is more characters from the input,
                //    - get the next one to be matched for
                // else   
                //    - signal end of match attempt (checked later)
                //

                if (pathIndex < path.Length) {
                    pathChar = path[pathIndex];
                    pathIndex += 1;
                } else {
                    endOfPath = true;
                    // The states are kept in ascending order, so the last one is the largest;
                    // reaching the final state when the name ends is a match.
                    if (previousStates[previousCount - 1] == finalState) {
                        break;
                    }
                }

                //
                // Each node of the previous set is advanced over the current
                // character; the nodes reached are stored in the current set.
                //

                previousIndex = 0;
                newCount = 0;
                matchIndex = 0;
                while (previousIndex < previousCount) {
                    //
                    // Get (and increment) the offset of this node.
                    //
                    patternIndex = (previousStates[previousIndex++] + 1) / 2;
                    length = 0;
                    bool nodeDone = false;

                    for (;;) {
                        //
                        // If we have reached the end of the pattern,
                        // we dont have to examine this node further.
                        //

                        if (patternIndex == pattern.Length) {
                            nodeDone = true;
                            break;
                        }

                        //
                        // Get the offset of the current node, get the pattern,
                        // advance the offset to point to the next node.
                        //

                        patternIndex += length;
                        currentState = patternIndex * 2;

                        if (patternIndex == pattern.Length) {
                            currentStates[newCount++] = finalState;
                            nodeDone = true;
                            break;
                        }

                        patternChar = pattern[patternIndex];
                        length = 1;

                        //
                        // If we have exceeded the sets available, expand them.
                        //

                        if (newCount >= currentStates.Length - 2) {
                            var newSize = currentStates.Length * 2;
                            int[] expanded = new int[newSize];
                            Array.Copy(currentStates, expanded, currentStates.Length);
                            currentStates = expanded;
                            expanded = new int[newSize];
                            Array.Copy(previousStates, expanded, previousStates.Length);
                            previousStates = expanded;
                        }

                        //
                        // If we reach a wildcard node, both this node and
                        // the next one are kept, and processing continues.
                        //

                        if (patternChar == '*') {
                            // A '*' keeps itself for the next character and also lets the
                            // following node match, so it can cover zero or more characters.
                            currentStates[newCount++] = currentState;
                            currentStates[newCount++] = currentState + 1;
                        } else if (patternChar == PATTERN_WILD) {
                            bool found = false;
                            // this wildcard does not pass the last dot of the name
                            if (!endOfPath && pathChar == '.') {
                                for (int i = pathIndex; i < path.Length; ++i) {
                                    if (path[i] == '.') {
                                        found = true;
                                        break;
                                    }
                                }
                            }
                            if (endOfPath || pathChar != '.' || found) {
                                currentStates[newCount++] = currentState;
                                currentStates[newCount++] = currentState + 1;
                            } else {
                                currentStates[newCount++] = currentState + 1;
                            }
                        } else {

                            //
                            // Set the offset to the next node.
                            //

                            currentState += length * 2;

                            if (patternChar == PATTERN_STRING) {
                                if (endOfPath || pathChar == '.') {
                                    // '<' and '"' can match nothing at a dot or at the end of the
                                    // name, so the next node is tried on the same character.
                                    continue;
                                }
                                currentStates[newCount++] = currentState;
                                nodeDone = true;
                                break;
                            }

                            if (patternChar == PATTERN_CHAR) {
                                if (endOfPath) {
                                    continue;
                                }
                                if (pathChar == '.') {
                                    currentStates[newCount++] = currentState;
                                    nodeDone = true;
                                    break;
                                }
                            }
                            break;
                        }
                    }

                    //
                    // A single character wildcard or an equal character
                    // moves on to the next node.
                    //
                    if (!nodeDone && !endOfPath) {
                        // Only a node not already handled above consumes the character by '?' or
                        // a match that ignores case.
                        if (patternChar == '?') {
                            currentStates[newCount++] = currentState;
                        } else if (char.ToUpperInvariant(patternChar) == char.ToUpperInvariant(pathChar)) {
                            currentStates[newCount++] = currentState;
                        }
                    }

                    //
                    // Skip the previous nodes that were already reached.
                    //
                    if (previousIndex < previousCount && matchIndex < newCount) {
                        // Previous states lower than those already reached are skipped, so a node
                        // is not added twice.
                        for (; matchIndex < newCount; matchIndex++) {
                            while (previousIndex < previousStates.Length && previousStates[previousIndex] < currentStates[matchIndex]) {
                                previousIndex += 1;
                            }
                        }
                    }
                }

                //
                // If there are no nodes left, this string is not in the language.
                // Otherwise, swap the current nodes with the old set
                // and continue with the next character.
                //

                if (newCount == 0) {
                    // No live state means no later character can make the name match.
                    return false;
                }
                var tmp = previousStates;
                previousStates = currentStates;
                currentStates = tmp;
                previousCount = newCount;
            }

            //
            // We're at the end. Return success if the set
            // contains the last node.
            // This means the string finished in a terminal state.
            //

            currentState = previousStates[previousCount - 1];
            return (currentState == finalState);
        }
    }
}
