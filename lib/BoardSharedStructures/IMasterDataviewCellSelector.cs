using System;

namespace BoardSharedStructures
{
    public interface IMasterDataviewCellSelector
    {
        /// <summary>
        /// Selects the cell of the grid that holds the given value.
        /// </summary>
        void SelectCell(object dataValue);
    }
}
