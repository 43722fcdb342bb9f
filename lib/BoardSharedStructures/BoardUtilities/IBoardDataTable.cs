using System;
using BoardSharedStructures;

namespace BoardUtilities
{
    /// <summary>
    /// The table of cells a grid shows, as the cell formatting reads it.
    /// </summary>
    public interface IBoardDataTable
    {
        /// <summary>
        /// Number of rows.
        /// </summary>
        int RowsCount { get; }

        /// <summary>
        /// Number of columns.
        /// </summary>
        int ColumnsCount { get; }

        /// <summary>
        /// The cell at a row and column of the table; null when there is none.
        /// </summary>
        BoardDataViewValue GetCell(int row, int column);

        /// <summary>
        /// The cell of another block that corresponds to the given cell (same row and same column
        /// member, or same column and same row member); null when there is none.
        /// </summary>
        BoardDataViewValue FindCellBasedOnBlockID(BoardDataViewValue value, Guid blockId);

        /// <summary>
        /// The smallest value of a result column.
        /// </summary>
        double GetColumnMinValue(int column);

        /// <summary>
        /// The largest value of a result column.
        /// </summary>
        double GetColumnMaxValue(int column);
    }
}
