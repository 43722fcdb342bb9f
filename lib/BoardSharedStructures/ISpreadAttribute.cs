using System;

namespace BoardSharedStructures
{
    /// <summary>
    /// The coordinates a row or column of a layout result stands for: an element of an entity.
    /// </summary>
    public interface ISpreadAttribute
    {
        /// <summary>
        /// The entity of the row or column; 0 or less when it has none.
        /// </summary>
        int EntityIdx { get; }

        /// <summary>
        /// The element of that entity.
        /// </summary>
        int ElementIdx { get; }
    }
}
