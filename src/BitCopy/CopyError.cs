using System;
using App.Binding;

namespace BitCopy
{
    /// <summary>
    /// One error of a copy run: the file or folder it concerns, the message and when it happened.
    /// </summary>
    internal class CopyError
    {
        internal string Path = string.Empty;
        internal string Timestamp = string.Empty;
        internal bool IsFile = false;
        internal string Message = string.Empty;

        internal CopyError(string path, string message, bool isFile)
        {
            this.Path = path;
            this.Message = message;
            this.IsFile = isFile;
            this.Timestamp = TimeHelper.FormatForDisplay(DateTime.Now);
        }

        /// <summary>
        /// The file name for a file error, the whole folder path for a folder error.
        /// </summary>
        internal string GetItemName()
        {
            return this.IsFile ? System.IO.Path.GetFileName(this.Path) : this.Path;
        }

        internal string GetMessage()
        {
            return this.Message;
        }
    }
}
