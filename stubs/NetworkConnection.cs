// Stand-in for the Windows networking API (mpr.dll: WNetAddConnection2, WNetCancelConnection2),
// which connects a share with a user and password. This machine has no Windows networking: a share
// path that is a reachable folder counts as connected, and dropping a connection does nothing.
namespace Support
{
    internal static class NetworkConnection
    {
        /// <summary>
        /// True when the share at remotePath is connected; here, when it is a reachable folder.
        /// </summary>
        internal static bool Connect(string remotePath, string userName, string password, bool interactive)
        {
            return System.IO.Directory.Exists(remotePath);
        }

        internal static void Disconnect(string remotePath)
        {
        }
    }
}
