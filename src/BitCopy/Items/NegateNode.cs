/*
 * Unary sign node that wraps one subexpression. The parser creates it only for a leading minus.
 */
namespace BitCopy.Items
{
    internal class NegateNode : App.Binding.ExpressionNode
    {
        private App.Binding.ExpressionNode operand;

        private readonly Support.CopyColumn sign;

        internal NegateNode(App.Binding.ExpressionNode inner, Support.CopyColumn kind)
        {
            // Only Minus and Plus are accepted; any other kind throws GridException here, so
            // Evaluate only ever sees one of these two signs.
            if (kind != Support.CopyColumn.Minus && kind != Support.CopyColumn.Plus)
            {
                throw new Support.GridException(Localization.StringTable.InvalidUnaryOperator());
            }
            operand = inner;
            sign = kind;
        }

        internal override double Evaluate(Support.EvalContext context)
        {
            double result = operand.Evaluate(context);
            // Plus passes the operand through unchanged, and Minus flips it: an operand of 3
            // evaluates to -3.
            if (sign == Support.CopyColumn.Minus)
            {
                result = -result;
            }
            return result;
        }

        internal override string Render(string prefix)
        {
            return ((prefix + Localization.StringTable.Space()) + Support.ErrorReport.DescribeKind(sign) + Localization.StringTable.Space()) + operand.Render(prefix);
        }
    }
}
