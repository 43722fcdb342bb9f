using System;

namespace BoardSharedStructures
{
    /// <summary>
    /// Where a grid offers the row for inserting new members.
    /// </summary>
    public enum NewRowPosition
    {
        /// <summary>
        /// Above the rows, staying in view while scrolling.
        /// </summary>
        Top,

        /// <summary>
        /// Below the rows.
        /// </summary>
        Bottom,
    }
}
