using System;

namespace BoardSharedStructures
{
    /// <summary>
    /// How a user selection names its members.
    /// </summary>
    public enum UserSelectionMode
    {
        /// <summary>
        /// By member index.
        /// </summary>
        Indexes,
    }
}
