// Stands in for the BI server: a plain in-process stand-in that the client library calls; it
// holds a small in-memory data dictionary and answers each request from it. It is not a BI engine.
using System;
using BoardSharedStructures.Security;

namespace BoardServer
{
    /// <summary>
    /// The licence of the server. This stand-in holds no licence: it grants no level, and nothing
    /// changes that.
    /// </summary>
    public sealed class ServerLicense
    {
        /// <summary>
        /// Returns whether the licence grants at least the given level: always false.
        /// </summary>
        public bool Grants(LicenseType level)
        {
            return false;
        }
    }
}
