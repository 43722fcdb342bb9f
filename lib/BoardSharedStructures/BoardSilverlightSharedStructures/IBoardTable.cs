using System;
using System.Collections.Generic;

namespace BoardSilverlightSharedStructures
{
    /// <summary>
    /// A table of cells read by row and column, as charts, maps and tree maps read a layout
    /// result.
    /// </summary>
    public interface IBoardTable<T>
    {
        /// <summary>
        /// The number of rows.
        /// </summary>
        int Rows { get; }

        /// <summary>
        /// The number of columns.
        /// </summary>
        int Columns { get; }

        /// <summary>
        /// The cell at the given row and column.
        /// </summary>
        T GetCell(int row, int col);

        /// <summary>
        /// The title of the given column.
        /// </summary>
        string GetColumnTitle(int column);

        /// <summary>
        /// The cells of one column, from the first row to the last.
        /// </summary>
        IEnumerable<T> GetColumn(int columnIndex);
    }
}
