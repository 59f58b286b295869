/*
 * Base of numeric expression-tree nodes: each evaluates to a double against a context and renders
 * itself as text.
 */
namespace App.Binding
{
    internal abstract class ExpressionNode : Support.NodeBase
    {
        internal abstract double Evaluate(Support.EvalContext context);

        internal abstract string Render(string prefix);

        protected ExpressionNode()
        {
        }
    }
}
