/*
 * Compares two numeric subexpressions with one of four operators to give a boolean match.
 * EvaluateSafe wraps that match in a three-state result for callers that accept validation
 * failures.
 */
namespace BitCopy.Items
{
    internal class ComparisonNode : App.Binding.ConditionBase
    {
        internal App.Binding.ExpressionNode Left;

        internal App.Binding.ExpressionNode Right;

        internal Support.CopyColumn Operator;

        internal override Support.CheckResult EvaluateSafe(Support.EvalContext context)
        {
            // Only a ValidationException becomes NotApplicable; any other exception thrown while
            // the operands are evaluated reaches the caller.
            Support.CheckResult.CheckState2 state = Support.CheckResult.CheckState2.NotMatched;
            try
            {
                state = ((!Matches(context)) ? Support.CheckResult.CheckState2.NotMatched : Support.CheckResult.CheckState2.Matched);
            }
            catch (Support.ValidationException)
            {
                state = Support.CheckResult.CheckState2.NotApplicable;
            }
            return new Support.CheckResult(state);
        }

        internal override bool Matches(Support.EvalContext context)
        {
            bool result = false;
            // Both operands are evaluated again for each test, and an operator other than the four
            // handled gives false. With a NaN operand, Equal is false and NotEqual is true,
            // because NotEqual negates the equality test.
            switch (Operator)
            {
                case Support.CopyColumn.Equal:
                    result = Left.Evaluate(context) == Right.Evaluate(context);
                    break;
                case Support.CopyColumn.NotEqual:
                    result = !(Left.Evaluate(context) == Right.Evaluate(context));
                    break;
                case Support.CopyColumn.LessThan:
                    result = Left.Evaluate(context) < Right.Evaluate(context);
                    break;
                case Support.CopyColumn.GreaterThan:
                    result = Left.Evaluate(context) > Right.Evaluate(context);
                    break;
            }
            return result;
        }

        internal ComparisonNode(App.Binding.ExpressionNode left, Support.CopyColumn comparison, App.Binding.ExpressionNode right)
        {
            Left = left;
            Operator = comparison;
            Right = right;
        }
  
        internal override string Render(string prefix)
        {
            // Both sides receive the caller's prefix, and unlike ArithmeticNode no parentheses are
            // added around the comparison.
            return Left.Render(prefix) + Localization.StringTable.Space() + Support.ErrorReport.DescribeKind(Operator) + Localization.StringTable.Space() + Right.Render(prefix);
        }

        internal override void Accept(Support.IVisitor visitor)
        {
            // Pre-order: this node, then Left, then Right.
            base.Accept(visitor);
            Left.Accept(visitor);
            Right.Accept(visitor);
        }
    }
}
