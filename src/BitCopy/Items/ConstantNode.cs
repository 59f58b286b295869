/*
 * Leaf node holding a fixed number; evaluation ignores the context.
 */
namespace BitCopy.Items
{
    internal class ConstantNode : App.Binding.ExpressionNode
    {
        private readonly double value;

        internal ConstantNode(double number)
        {
            value = number;
        }

        internal override double Evaluate(Support.EvalContext context)
        {
            return value;
        }

        internal override string Render(string prefix)
        {
            // double.ToString uses the current culture, so the rendered decimal separator may
            // differ from the dot the parser reads.
            return prefix + Localization.StringTable.Space() + value.ToString();
        }
    }
}
