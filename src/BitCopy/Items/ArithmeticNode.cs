/*
 * Binary arithmetic node that combines two subexpressions with one of four operators. The parser
 * nests these nodes, so the shape of the tree fixes precedence and grouping.
 */
namespace BitCopy.Items
{
    internal class ArithmeticNode : App.Binding.ExpressionNode
    {
        private App.Binding.ExpressionNode left;

        private App.Binding.ExpressionNode right;

        private readonly Support.CopyColumn operation;

        internal ArithmeticNode(App.Binding.ExpressionNode leftNode, Support.CopyColumn kind, App.Binding.ExpressionNode rightNode)
        {
            left = leftNode;
            operation = kind;
            right = rightNode;
        }

        internal override double Evaluate(Support.EvalContext context)
        {
            double result = 0d;
            // The left side is evaluated before the right, and an operation other than the four
            // handled leaves the result at 0. Division follows double rules, so dividing by zero
            // gives infinity or NaN instead of throwing.
            switch (operation)
            {
                case Support.CopyColumn.Plus:
                    result = left.Evaluate(context) + right.Evaluate(context);
                    break;
                case Support.CopyColumn.Minus:
                    result = left.Evaluate(context) - right.Evaluate(context);
                    break;
                case Support.CopyColumn.Multiply:
                    result = left.Evaluate(context) * right.Evaluate(context);
                    break;
                case Support.CopyColumn.Divide:
                    result = left.Evaluate(context) / right.Evaluate(context);
                    break;
            }
            return result;
        }

        internal override string Render(string prefix)
        {
            // Each node wraps itself in parentheses, so nested nodes show their grouping. The
            // children get a fixed prefix instead of the caller's prefix.
            return (prefix + Localization.StringTable.OpenParenthesis()) + left.Render(Localization.StringTable.GetString10()) + Localization.StringTable.Space() + Support.ErrorReport.DescribeKind(operation) + Localization.StringTable.Space() + right.Render(Localization.StringTable.GetString10()) + Localization.StringTable.CloseParenthesis();
        }

        internal override void Accept(Support.IVisitor visitor)
        {
            // Visits in pre-order: this node first, then the left subtree, then the right.
            base.Accept(visitor);
            left.Accept(visitor);
            right.Accept(visitor);
        }
    }
}
