using System;

namespace Support
{
    /// <summary>
    /// Carries an information message, fixed at construction.
    /// </summary>
    internal class InfoEventArgs : EventArgs
    {
        internal InfoEventArgs(string message)
        {
            Message = message;
        }

        internal string Message { get; private set; }
    }
}
