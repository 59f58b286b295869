/*
 * Leaf node naming a value that the evaluation context looks up on every Evaluate call, so results
 * follow the context's current data.
 */
namespace BitCopy.Items
{
    internal class ReferenceNode : App.Binding.ExpressionNode
    {
        /// <summary>
        /// The constructor replaces this default straight away with its argument.
        /// </summary>
        private string name = Localization.StringTable.DefaultReferenceName();

        internal ReferenceNode(string referenceName)
        {
            SetName(referenceName);
        }

        internal override double Evaluate(Support.EvalContext context)
        {
            // The context's ResolveNumber decides the value, including what happens for a name it
            // does not know.
            return context.ResolveNumber(Name());
        }

        [System.Runtime.CompilerServices.SpecialName]
        internal string Name()
        {
            return name;
        }

        [System.Runtime.CompilerServices.SpecialName]
        private void SetName(string value)
        {
            name = value;
        }

        internal void Rename(string newName)
        {
            if (string.Compare(Name(), newName, true) == 0)
            {
                SetName(newName);
            }
        }

        internal override string Render(string prefix)
        {
            return (prefix + Localization.StringTable.Space()) + Name();
        }
    }
}
