using System;

namespace BoardSharedStructures
{
    /// <summary>
    /// A row of a data view seen column by column: its column titles and its cells.
    /// </summary>
    public interface IBoardDataViewTable
    {
        /// <summary>
        /// Calls the action with the title cell and the index of every column.
        /// </summary>
        void IterateOverColumnTitles(Action<IBoardDataViewValue, int> action);

        /// <summary>
        /// Calls the function with every cell and its column index, stopping when it answers false.
        /// </summary>
        void IterateOverCells(Func<IBoardDataViewValue, int, bool> action);
    }
}
