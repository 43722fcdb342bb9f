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

        /// <summary>
        /// Background of the value cells.
        /// </summary>
        Brush CellBackground { get; }

        /// <summary>
        /// Background of the highlighted (alternate) rows.
        /// </summary>
        Brush HighlightedBackground { get; }

        /// <summary>
        /// Background of the cells that accept data entry.
        /// </summary>
        Brush EditingEnabledBackground { get; }

        /// <summary>
        /// Text brush of the value cells.
        /// </summary>
        Brush Foreground { get; }

        /// <summary>
        /// Background of the subtotal cells.
        /// </summary>
        Brush TotalBackground { get; }

        /// <summary>
        /// Text brush of the subtotal cells.
        /// </summary>
        Brush TotalForeground { get; }

        /// <summary>
        /// Background of the grand-total cells.
        /// </summary>
        Brush GrandTotalBackground { get; }

        /// <summary>
        /// Text brush of the grand-total cells.
        /// </summary>
        Brush GrandTotalForeground { get; }

        /// <summary>
        /// Background of the headers.
        /// </summary>
        Brush HeaderBackground { get; }

        /// <summary>
        /// Text brush of the headers.
        /// </summary>
        Brush HeaderForeground { get; }

        /// <summary>
        /// Background of the group-by rows.
        /// </summary>
        Brush GroupByBackground { get; }

        /// <summary>
        /// Text brush of the subtotals changed by data entry.
        /// </summary>
        Brush DataEntryTotalForeground { get; }

        /// <summary>
        /// Text brush of the grand totals changed by data entry.
        /// </summary>
        Brush DataEntryGrandTotalForeground { get; }

        /// <summary>
        /// The group-by rows show no alert counts.
        /// </summary>
        bool DisableGroupByAlerts { get; }

        /// <summary>
        /// Alternate rows are not highlighted.
        /// </summary>
        bool AlternateRowHighlightingDisabled { get; }
    }
}
