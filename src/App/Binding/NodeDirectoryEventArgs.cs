namespace App.Binding
{
    /// <summary>
    /// Eventargs für Ereignisse zu einem Knoten und einem Verzeichnistyp.
    /// </summary>
    internal class NodeDirectoryEventArgs : Support.NodeEventArgs
    {
        #region Klassenattribute
        /// <summary>
        /// Der aktuelle DirectoryType.
        /// </summary>
        private BitCopy.CopySet.DirectoryType directoryType;
        #endregion

        /// <summary>
        /// Initialisiert ein neue Instanz dieser Klasse.
        /// </summary>
        /// <param name="copySetNode">Der Knoten unter dem die Aktion ausgelöst wurde.</param>
        /// <param name="type">Der Verzeichnistyp.</param>
        internal NodeDirectoryEventArgs(ReminderNode copySetNode, BitCopy.CopySet.DirectoryType type) : base(copySetNode)
        {
            // The directory type is stored through the setter so later handlers can replace it.
            this.SetDirectoryType(type);
        }

        /// <summary>
        /// Plain getter and setter with no checks; any value of the enum is accepted.
        /// </summary>
        internal BitCopy.CopySet.DirectoryType GetDirectoryType() { return this.directoryType; }
        internal void SetDirectoryType(BitCopy.CopySet.DirectoryType e) { this.directoryType = e; }
    }
}
