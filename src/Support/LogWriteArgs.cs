using System;

namespace Support
{
    /// <summary>
    /// Carries one log line, timestamp included, as CopyScheduler.WriteLog wrote it.
    /// </summary>
    internal class LogWriteArgs : EventArgs
    {
        private readonly string message;

        internal LogWriteArgs(string message)
        {
            this.message = message;
        }

        [System.Runtime.CompilerServices.SpecialName]
        internal string GetMessage()
        {
            return message;
        }
    }
}
