namespace BitCopy
{
    /// <summary>
    /// The entry a run's Results made for one file action; it is handed on to AddToTotals.
    /// </summary>
    internal class CopyResult
    {
        internal FileCopyOperation Operation;

        internal CopyResult(FileCopyOperation operation)
        {
            this.Operation = operation;
        }
    }
}
