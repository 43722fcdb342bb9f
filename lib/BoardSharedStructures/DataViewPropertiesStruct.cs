using System;
using System.Windows.Media;
using BoardUtilities;

namespace BoardSharedStructures
{
    /// <summary>
    /// The colours and options of a grid, read once from its configuration so that drawing the
    /// cells does not go back to it for every cell.
    /// </summary>
    public struct DataViewPropertiesStruct
    {
        /// <summary>
        /// Background of the value cells.
        /// </summary>
        public Brush CELLBACKGROUND;

        /// <summary>
        /// Background of the highlighted (alternate) rows.
        /// </summary>
        public Brush HIGHLIGHTEDBACKGROUND;

        /// <summary>
        /// Background of the cells that accept data entry.
        /// </summary>
        public Brush EDITABLEBACKGROUND;

        /// <summary>
        /// Text brush of the value cells.
        /// </summary>
        public Brush FOREGROUND;

        /// <summary>
        /// Text brush of the cells that accept data entry.
        /// </summary>
        public Brush DATAENTRYCELLFOREGROUND;

        /// <summary>
        /// Background of the subtotals.
        /// </summary>
        public Brush TOTALBACKGROUND;

        /// <summary>
        /// Text brush of the subtotals.
        /// </summary>
        public Brush TOTALFOREGROUND;

        /// <summary>
        /// Text brush of the subtotals changed by data entry.
        /// </summary>
        public Brush DATAENTRYTOTALFOREGROUND;

        /// <summary>
        /// Background of the grand totals.
        /// </summary>
        public Brush GRANDTOTALBACKGROUND;

        /// <summary>
        /// Text brush of the grand totals.
        /// </summary>
        public Brush GRANDTOTALFOREGROUND;

        /// <summary>
        /// Text brush of the grand totals changed by data entry.
        /// </summary>
        public Brush DATAENTRYGRANDTOTALFOREGROUND;

        /// <summary>
        /// Background of the headers.
        /// </summary>
        public Brush HEADERBACKGROUND;

        /// <summary>
        /// Text brush of the headers.
        /// </summary>
        public Brush HEADERFOREGROUND;

        /// <summary>
        /// Background of the group-by rows.
        /// </summary>
        public Brush GROUPBYBACKGROUND;

        /// <summary>
        /// Text brush of the group-by rows.
        /// </summary>
        public Brush GROUPBYFOREGROUND;

        /// <summary>
        /// Brush of the cell borders.
        /// </summary>
        public Brush BORDER;

        /// <summary>
        /// Alternate rows are highlighted.
        /// </summary>
        public bool ALTERNATEROWHIGHLIGHTING;

        /// <summary>
        /// Alert colours fade with the value inside their band.
        /// </summary>
        public bool ENABLEALERTSDESATURATION;

        /// <summary>
        /// The group-by rows show no alert counts.
        /// </summary>
        public bool DISABLEGROUPBYALERTS;

        /// <summary>
        /// Reads the colours and options of a grid's configuration.
        /// </summary>
        public DataViewPropertiesStruct(IDataViewConfigurationProperties properties)
        {
            if (properties == null)
            {
                throw new ArgumentNullException("properties");
            }
            CELLBACKGROUND = properties.CellBackground;
            HIGHLIGHTEDBACKGROUND = properties.HighlightedBackground;
            EDITABLEBACKGROUND = properties.EditingEnabledBackground;
            FOREGROUND = properties.Foreground;
            DATAENTRYCELLFOREGROUND = properties.DataEntryCellForeground;
            TOTALBACKGROUND = properties.TotalBackground;
            TOTALFOREGROUND = properties.TotalForeground;
            DATAENTRYTOTALFOREGROUND = properties.DataEntryTotalForeground;
            GRANDTOTALBACKGROUND = properties.GrandTotalBackground;
            GRANDTOTALFOREGROUND = properties.GrandTotalForeground;
            DATAENTRYGRANDTOTALFOREGROUND = properties.DataEntryGrandTotalForeground;
            HEADERBACKGROUND = properties.HeaderBackground;
            HEADERFOREGROUND = properties.HeaderForeground;
            GROUPBYBACKGROUND = properties.GroupByBackground;
            GROUPBYFOREGROUND = properties.GroupByForeground;
            BORDER = properties.Border;
            ALTERNATEROWHIGHLIGHTING = !properties.AlternateRowHighlightingDisabled;
            ENABLEALERTSDESATURATION = properties.EnableAlertsDesaturation;
            DISABLEGROUPBYALERTS = properties.DisableGroupByAlerts;
        }
    }
}
