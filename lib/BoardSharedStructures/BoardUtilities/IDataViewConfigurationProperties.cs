using System;
using System.Windows.Media;
using Procedures;

namespace BoardUtilities
{
    /// <summary>
    /// The settings of a data view that its cells, converters and data entry read.
    /// </summary>
    public interface IDataViewConfigurationProperties
    {
        /// <summary>
        /// Colour of the cell borders.
        /// </summary>
        Brush Border { get; }

        /// <summary>
        /// Whether the horizontal grid lines are drawn.
        /// </summary>
        bool ShowHorizontalLines { get; }

        /// <summary>
        /// Whether the vertical grid lines are drawn.
        /// </summary>
        bool ShowVerticalLines { get; }

        /// <summary>
        /// Text colour of the group-by rows.
        /// </summary>
        Brush GroupByForeground { get; }

        /// <summary>
        /// Text colour of the cells open to data entry.
        /// </summary>
        Brush DataEntryCellForeground { get; }

        /// <summary>
        /// Whether alert colours are shown desaturated.
        /// </summary>
        bool EnableAlertsDesaturation { get; }

        /// <summary>
        /// Whether pictures are shown on total rows too.
        /// </summary>
        bool ShowImagesOnTotals { get; }

        /// <summary>
        /// Whether in-cell data entry on "based on" cubes is switched off.
        /// </summary>
        bool DisableInCellDataEntryBasedOn { get; }

        /// <summary>
        /// The procedure run when data is entered in the view, or null.
        /// </summary>
        OnOpenCoreProcedure OnOpenCoreProcedure { get; }

        /// <summary>
        /// The row groups are flattened into columns.
        /// </summary>
        bool FlattenGroups { get; }

        /// <summary>
        /// How many row levels are flattened; 0 flattens them all.
        /// </summary>
        int FlattenLevel { get; }
    }
}
