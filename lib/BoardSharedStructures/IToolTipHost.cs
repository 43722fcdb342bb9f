using System;
using System.Collections.Generic;
using BoardUtilities;

namespace BoardSharedStructures
{
    /// <summary>
    /// A grid whose cell tooltips offer data-entry actions: what they need to know of the grid and
    /// what they ask it to do.
    /// </summary>
    public interface IToolTipHost
    {
        /// <summary>
        /// The grid's layout.
        /// </summary>
        Layout Layout { get; }

        /// <summary>
        /// What the last analysis of the layout found out about each block.
        /// </summary>
        Dictionary<Guid, LayoutBlockParams> LastLayoutAnalysis { get; }

        /// <summary>
        /// The table of cells the grid shows.
        /// </summary>
        BoardDataTable Table { get; }

        /// <summary>
        /// True when totals of the block are locked by the user.
        /// </summary>
        bool HasLockedTotals(Guid blockId);

        /// <summary>
        /// Opens the editor of a document cell.
        /// </summary>
        void EditBinaryCell(BoardDataViewValue value);

        /// <summary>
        /// Hands an edited cell to the data-entry engine.
        /// </summary>
        void PostValueToDataEntryEngine(BoardDataViewValue value);
    }
}
