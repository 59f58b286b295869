using System;

namespace BitCopy
{
    /// <summary>
    /// One file action of a run. SourceDirectory is always the folder on the source side and
    /// TargetDirectory the folder on the target side, whichever way the file went; a deletion has
    /// no source folder.
    /// </summary>
    internal class FileCopyOperation
    {
        internal CopyItem2 Job = null;
        internal CopiedFileAction Action = CopiedFileAction.None;
        internal DateTime LastModified = DateTime.MinValue;
        internal string Name = string.Empty;
        internal long Size = 0L;
        internal string SourceDirectory = string.Empty;
        internal string TargetDirectory = string.Empty;
    }
}
