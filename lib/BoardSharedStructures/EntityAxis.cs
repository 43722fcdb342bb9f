using System;

namespace BoardSharedStructures
{
    /// <summary>
    /// Where an entity of a layout sits.
    /// </summary>
    public enum EntityAxis
    {
        /// <summary>
        /// Down the rows.
        /// </summary>
        Row,

        /// <summary>
        /// Across the columns.
        /// </summary>
        Column,
    }
}
