using System;

namespace Support
{
    /// <summary>
    /// Carries an error message, fixed at construction.
    /// </summary>
    internal class ErrorEventArgs : EventArgs
    {
        internal ErrorEventArgs(string message)
        {
            Message = message;
        }

        internal string Message { get; private set; }
    }
}
