using System;

namespace BoardSharedStructures.Security
{
    /// <summary>
    /// How the security profile lets the user use a database.
    /// </summary>
    public enum DatabaseAccessMode
    {
        /// <summary>
        /// Not at all.
        /// </summary>
        None,

        /// <summary>
        /// Reading only.
        /// </summary>
        ReadOnly,

        /// <summary>
        /// Reading and writing.
        /// </summary>
        ReadWrite,
    }
}
