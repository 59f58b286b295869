using System;

namespace Support
{
    /// <summary>
    /// Eventargs für Ereignisse zu einem Knoten.
    /// </summary>
    internal class NodeEventArgs : EventArgs
    {
        #region Klassenattribute
        /// <summary>
        /// Der aktuelle Knoten.
        /// </summary>
        private App.Binding.ReminderNode node;
        #endregion

        /// <summary>
        /// Initialisiert ein neue Instanz dieser Klasse.
        /// </summary>
        /// <param name="copySetNode">Der Knoten unter dem die Aktion ausgelöst wurde.</param>
        internal NodeEventArgs(App.Binding.ReminderNode copySetNode)
        {
            // A null node is stored as is; handlers must allow for it.
            this.SetNode(copySetNode);
        }

        internal App.Binding.ReminderNode GetNode() { return this.node; }

        /// <summary>
        /// Handlers can swap the node, and later readers of the same args see the replacement.
        /// </summary>
        internal void SetNode(App.Binding.ReminderNode e) { this.node = e; }
    }
}
