namespace Support
{
    /// <summary>
    /// Base of every node of a parsed filter: conditions, operands and expression nodes.
    /// </summary>
    internal abstract class NodeBase
    {
        /// <summary>
        /// Shows this node to the visitor; nodes with subnodes override it to visit those too.
        /// </summary>
        internal virtual void Accept(IVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
