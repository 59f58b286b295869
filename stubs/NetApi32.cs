// Stand-in for the Windows networking API (netapi32.dll, NetRemoteTOD), which reads the clock of a
// server. This machine has no such API, so every call fails: a server's time is never known, and
// Utilities.GetRemoteTime reports it as unreadable.
namespace BitCopy
{
    internal static class NetApi32
    {
        /// <summary>
        /// Seconds since 1970-01-01 UTC on the server ("\\server"); returns 0 on success or a
        /// Windows error code. Here always ERROR_NOT_SUPPORTED (50).
        /// </summary>
        internal static int NetRemoteTOD(string server, out long elapsedSeconds)
        {
            elapsedSeconds = 0;
            return 50;
        }
    }
}
