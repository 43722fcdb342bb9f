using System;
using System.Windows.Media;
using BoardSharedStructures;

namespace BoardUtilities
{
    /// <summary>
    /// How a grid hosting a data-entry engine draws the cells being edited.
    /// </summary>
    public interface IDataEntryEngineHostAppearance
    {
        /// <summary>
        /// True when the cell was edited and not saved yet.
        /// </summary>
        bool CellHasBeenEdited(BoardDataViewValue value);

        /// <summary>
        /// True when the cell is a total changed by an edit of its details.
        /// </summary>
        bool CellTotalHasBeenEdited(BoardDataViewValue value);

        /// <summary>
        /// The background that replaces the cell's own while it is edited; null keeps it.
        /// </summary>
        Brush GetOverriedBackground(BoardDataViewValue value);

        /// <summary>
        /// The text brush that replaces the cell's own while it is edited; null keeps it.
        /// </summary>
        Brush GetOverriedForeground(BoardDataViewValue value);
    }
}
