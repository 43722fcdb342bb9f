using System;

namespace BoardSharedStructures
{
    /// <summary>
    /// A cell of a layout result as the charts and the web clients read it: its value and what
    /// its row and column stand for, as plain codes.
    /// </summary>
    public interface IBoardDataViewValue
    {
        /// <summary>
        /// The value as it came from the server.
        /// </summary>
        object OriginalValue { get; }

        /// <summary>
        /// The value as a number; 0 when it is empty or not a number.
        /// </summary>
        double GetNumericValue();

        /// <summary>
        /// The value as shown.
        /// </summary>
        string GetFormattedValue();

        /// <summary>
        /// The block of the cell's column; empty when the column has none.
        /// </summary>
        Guid GetBlockID();

        /// <summary>
        /// The <see cref="LTVGenum"/> code of the cell's row; -1 when it has none.
        /// </summary>
        int GetRowLTVGenum();

        /// <summary>
        /// The <see cref="LTVGenum"/> code of the cell's column; -1 when it has none.
        /// </summary>
        int GetColumnLTVGenum();

        /// <summary>
        /// The <see cref="ColumnTypeEnum"/> code of the cell's column; -1 when it has none.
        /// </summary>
        int GetColumnTypeEnum();

        /// <summary>
        /// True when the cell's column is described.
        /// </summary>
        bool HasColumnAttribute();
    }
}
