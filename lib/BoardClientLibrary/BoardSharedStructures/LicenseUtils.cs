using System;
using BoardServer;
using BoardSharedStructures.Security;

namespace BoardSharedStructures
{
    /// <summary>
    /// Answers the licence questions of the client from the licence of the server.
    /// </summary>
    public static class LicenseUtils
    {
        /// <summary>
        /// Returns whether the server's licence grants at least the given level. The server
        /// stand-in holds no licence, so the answer is always false.
        /// </summary>
        /// <param name="level">The licence level the operation needs.</param>
        public static bool IsAtLeast(LicenseType level)
        {
            return InProcessServer.Current.License.Grants(level);
        }
    }
}
