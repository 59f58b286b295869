namespace Support
{
    /// <summary>
    /// Walks a parsed filter; Accept hands it every node in turn.
    /// </summary>
    internal interface IVisitor
    {
        void Visit(NodeBase node);
    }
}
