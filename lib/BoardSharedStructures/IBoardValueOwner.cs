using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Input;
using BoardUtilities;

namespace BoardSharedStructures
{
    /// <summary>
    /// The grid a cell belongs to, as the cell's converters and tooltips reach it.
    /// </summary>
    public interface IBoardValueOwner : IToolTipHost, IDataEntryEngineHostAppearance
    {
        /// <summary>
        /// The result the grid shows.
        /// </summary>
        LayoutResponse Result { get; }

        /// <summary>
        /// The row formats applied to the grid.
        /// </summary>
        RowFormatterSettings RowFormatterSettings { get; }

        /// <summary>
        /// The grid's colours and options, read once for the drawing of the cells.
        /// </summary>
        DataViewPropertiesStruct DataViewPropertiesStruct { get; }

        /// <summary>
        /// The grid's configuration.
        /// </summary>
        IDataViewConfigurationProperties DataViewProperties { get; }

        /// <summary>
        /// How the grid draws the thumbnails of its rows.
        /// </summary>
        ThumbnailMode ThumbnailMode { get; }

        /// <summary>
        /// The command that opens the data-entry helper of a cell.
        /// </summary>
        RoutedCommand UseHelperCommand { get; }

        /// <summary>
        /// The command that puts the suggested value in a cell.
        /// </summary>
        RoutedCommand UseSuggestedValueCommand { get; }

        /// <summary>
        /// True when the block's column is shown.
        /// </summary>
        bool IsBlockVisible(Guid blockId);

        /// <summary>
        /// The row shown after the given one; null after the last.
        /// </summary>
        DataRowView GetNextRow(int row);

        /// <summary>
        /// Attaches a new document to a cell.
        /// </summary>
        void NewBinaryCell(BoardDataViewValue value);

        /// <summary>
        /// Removes the document of a cell.
        /// </summary>
        void DeleteBinaryCell(BoardDataViewValue value);

        /// <summary>
        /// Fills a cell from the cube its block bases data entry on.
        /// </summary>
        void PerformDataEntryBasedOn(BoardDataViewValue value);
    }
}
