using System;

namespace BoardSharedStructures
{
    /// <summary>
    /// How a cube stores its cells.
    /// </summary>
    public enum BigDataMode
    {
        /// <summary>
        /// A regular cube.
        /// </summary>
        Standard,

        /// <summary>
        /// A big-data cube kept in its original (source) form.
        /// </summary>
        Original,
    }
}
