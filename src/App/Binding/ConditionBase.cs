using Support;

namespace App.Binding
{
    /// <summary>
    /// A parsed filter condition: a comparison, or conditions joined by the FilterParser.
    /// </summary>
    internal abstract class ConditionBase : NodeBase
    {
        /// <summary>
        /// Like Matches, but a value the entry cannot supply gives NotApplicable instead of
        /// throwing.
        /// </summary>
        internal abstract CheckResult EvaluateSafe(EvalContext context);

        internal abstract bool Matches(EvalContext context);

        /// <summary>
        /// Writes the condition back as text; prefix goes before each name.
        /// </summary>
        internal abstract string Render(string prefix);
    }
}
