using System;

namespace BoardSharedStructures
{
    /// <summary>
    /// Data-entry information the server sends for one cell of a layout result.
    /// </summary>
    [Serializable]
    public class CellInfo
    {
        /// <summary>
        /// Creates the information of a cell.
        /// </summary>
        public CellInfo()
        {
        }

        /// <summary>
        /// Row of the cell.
        /// </summary>
        public int Row { get; set; }

        /// <summary>
        /// Column of the cell.
        /// </summary>
        public int Column { get; set; }

        /// <summary>
        /// The value suggested for the cell; null for none.
        /// </summary>
        public object SuggestedValue { get; set; }

        /// <summary>
        /// The layout locks the cell against data entry.
        /// </summary>
        public bool IsLocked { get; set; }

        /// <summary>
        /// The cell is a total that the layout locks.
        /// </summary>
        public bool IsLockedTotal { get; set; }
    }
}
