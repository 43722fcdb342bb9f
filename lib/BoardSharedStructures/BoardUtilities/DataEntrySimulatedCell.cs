using System;
using BoardSharedStructures;

namespace BoardUtilities
{
    /// <summary>
    /// A cell edited in simulation: the change is shown but not saved, and is applied again
    /// when the data view is refreshed.
    /// </summary>
    public class DataEntrySimulatedCell
    {
        /// <summary>
        /// Records the simulated change of <paramref name="cell"/>.
        /// </summary>
        public DataEntrySimulatedCell(BoardDataViewValue cell)
        {
            Cell = cell;
        }

        /// <summary>
        /// The edited cell.
        /// </summary>
        public BoardDataViewValue Cell { get; private set; }

        /// <summary>
        /// True when <paramref name="value"/> is the cell at the same place of the layout result
        /// (same row, same column, same block), even after the grid was rebuilt.
        /// </summary>
        public bool IsInTheSamePlace(BoardDataViewValue value)
        {
            if (value == null || Cell == null)
            {
                return false;
            }
            if (ReferenceEquals(value, Cell))
            {
                return true;
            }
            return value.RowPosition == Cell.RowPosition
                && value.ColumnPosition == Cell.ColumnPosition
                && value.GetBlockID() == Cell.GetBlockID();
        }
    }
}
