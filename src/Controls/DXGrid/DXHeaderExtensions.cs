/*
 * Converters that colour column headers. Each reads the column from values[0] and the
 * DXGridControl from values[1], then passes the configured header colour, the column's table
 * position, the layout, the table and the row formatter settings to DataViewUtils, which returns
 * the brush. The public static Get methods let other code compute the same brush without a
 * binding. A shared base wraps formatter lookups for these header converters.
 */
using System;
using System.Windows;
using BoardSharedStructures;
using BoardUtilities;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Threading;
using DevExpress.Xpf.Grid;
using Brushes = System.Windows.Media.Brushes;

namespace BoardToolbox.Controls.DXGrid
{
    public abstract class DXBaseHeaderConverter<U> : DXBaseMultiBindingConverter<U> where U : class, new()
    {
        /// <summary>
        /// Wraps DataViewUtils.GetValueFromFormatters for subclasses, passing the layout, table,
        /// row formatter settings, column position and both delegates through.
        /// </summary>
        protected static T GetValueFromFormatters<T>(Layout layout, DataViewConfigurationProperties dataViewConfigurationProperties, IBoardDataTable table, RowFormatterSettings rowFormatterSettings, Int32 columnPositionInDataTable, Func<CellFormat, Boolean> canUseThisCellFormat, Func<CellFormat, T> getValueFromCellFormat)
        {
            return DataViewUtils.GetValueFromFormatters<T>(layout, table, rowFormatterSettings, columnPositionInDataTable, canUseThisCellFormat, getValueFromCellFormat);
        }
    }

    public sealed class DXHeaderToForegroundConverter : DXBaseHeaderConverter<DXHeaderToForegroundConverter>
    {
        public override Object Convert(Object[] values, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
        {
            var column = values[0] as BoardGridColumn;
            var grid = values[1] as DXGridControl;
            // A grid without a table gives black text, where the background converter gives
            // transparent.
            if (column != null && grid != null && grid.Table != null)
            {
                return GetHeaderForeground(grid.Layout, grid.DataViewConfigurationProperties, grid.Table, grid.RowFormatterSettings, column.PositionInDataTable);
            }
            return Brushes.Black;
        }

        /// <summary>
        /// The configured HeaderForeground is handed to DataViewUtils with the formatter context,
        /// and the returned brush is used as is.
        /// </summary>
        public static System.Windows.Media.Brush GetHeaderForeground(Layout layout, DataViewConfigurationProperties configurationProperties, IBoardDataTable table, RowFormatterSettings rowFormatterSettings, Int32 columnPositionInDataTable)
        {
            return DataViewUtils.GetHeaderForeground(layout, configurationProperties.HeaderForeground, table, rowFormatterSettings, columnPositionInDataTable);
        }
    }

    public sealed class DXHeaderToBackgroundConverter : DXBaseHeaderConverter<DXHeaderToBackgroundConverter>
    {
        public override Object Convert(Object[] values, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
        {
            var column = values[0] as BoardGridColumn;
            var grid = values[1] as DXGridControl;
            // A grid without a table, or a missing column or grid, leaves the header transparent.
            if (column != null && grid != null && grid.Table != null)
            {
                return GetHeaderBackground(grid.Layout, grid.DataViewConfigurationProperties, grid.Table, grid.RowFormatterSettings, column.PositionInDataTable);
            }
            return Brushes.Transparent;
        }

        /// <summary>
        /// The configured HeaderBackground is handed to DataViewUtils with the same formatter
        /// context as the foreground.
        /// </summary>
        public static System.Windows.Media.Brush GetHeaderBackground(Layout layout, DataViewConfigurationProperties configurationProperties, IBoardDataTable table, RowFormatterSettings rowFormatterSettings, Int32 columnPositionInDataTable)
        {
            return DataViewUtils.GetHeaderBackground(layout, configurationProperties.HeaderBackground, table, rowFormatterSettings, columnPositionInDataTable);
        }
    }
}
