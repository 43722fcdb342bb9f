using System;

namespace BoardSharedStructures
{
    /// <summary>
    /// A master data view whose cells a slave control can select.
    /// </summary>
    public interface IMasterDataviewCellSelector
    {
        /// <summary>
        /// Selects the cell of the grid that holds the given value.
        /// </summary>
        void SelectCell(object dataValue);
    }
}
