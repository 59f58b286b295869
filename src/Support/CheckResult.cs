namespace Support
{
    /// <summary>
    /// Outcome of evaluating a condition against one entry.
    /// </summary>
    internal class CheckResult
    {
        /// <summary>
        /// NotApplicable means the entry cannot supply a value the condition needs.
        /// </summary>
        internal enum CheckState2
        {
            Matched,
            NotMatched,
            NotApplicable
        }

        internal CheckState2 State;

        internal CheckResult(CheckState2 state)
        {
            State = state;
        }
    }
}
