using System.Windows;
using BoardSharedStructures;
using DevExpress.Xpf.Grid;
using System;
using System.Windows.Media;

namespace BoardToolbox.Controls.DXGrid
{
    /// <summary>
    /// Maps the header of one bound column to Italic or Normal. Expects values[0] to be the column
    /// and values[1] to be the owning grid.
    /// </summary>
    public class DXHeaderToItalicConverter : DXBaseHeaderConverter<DXHeaderToItalicConverter>
    {
        /// <summary>
        /// Converts bool to the appropriate FontStyle value for the bound Header
        /// </summary>
        /// <param name="values"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public override object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The "as" casts let a binding that has not resolved yet fall through to the default
            // instead of throwing.
            BoardGridColumn column = values[0] as BoardGridColumn;
            DXGridControl grid = values[1] as DXGridControl;

            // Until the grid has a table there is nothing to read header formatting from, so every
            // header renders Normal.
            if (column != null && grid != null && grid.Table != null)
            {
                // The grid-wide italic flag is passed in as a bool, and DataViewUtils decides
                // whether it applies to this column's position in the table.
                if (DataViewUtils.HeaderIsItalic(grid.Layout,
                                                    grid.DataViewConfigurationProperties.FontStyle == FontStyles.Italic,
                                                    grid.Table,
                                                    grid.RowFormatterSettings,
                                                    column.PositionInDataTable))
                    return FontStyles.Italic;
            }

            return FontStyles.Normal;
        }

    }

    /// <summary>
    /// Converts bool to the appropriate FontWeight value for the bound Header.
    /// </summary>
    public class DXHeaderToBoldConverter : DXBaseHeaderConverter<DXHeaderToBoldConverter>
    {
        /// <summary>
        /// Converts bool to the appropriate FontWeight value for the bound Header
        /// </summary>
        /// <param name="values"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public override object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {

            // Same input contract as the italic converter: values[0] is the column and values[1]
            // is the grid.
            BoardGridColumn column = values[0] as BoardGridColumn;
            DXGridControl grid = values[1] as DXGridControl;

            // Without a table the header falls back to FontWeights.Normal.
            if (column != null && grid != null && grid.Table != null)
            {
                if (DataViewUtils.HeaderIsBold(grid.Layout,
                                                grid.DataViewConfigurationProperties.FontWeight == FontWeights.Bold,
                                                grid.Table,
                                                grid.RowFormatterSettings,
                                                column.PositionInDataTable))
                    return FontWeights.Bold;
            }

            return FontWeights.Normal;
        }
    }

    /// <summary>
    /// Converts bool to the appropriate font size for the bound Header
    /// </summary>
    public class DXHeaderToFontSizeConverter : DXBaseHeaderConverter<DXHeaderToFontSizeConverter>
    {
        /// <summary>
        /// Converts bool to the appropriate font size for the bound Header
        /// </summary>
        /// <param name="values"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public override object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {

            // Returns a double for the header font size. It is not a bool, whatever the summary
            // says.
            BoardGridColumn column = values[0] as BoardGridColumn;
            DXGridControl grid = values[1] as DXGridControl;

            if (column != null && grid != null && grid.Table != null)
            {
                // The grid's configured FontSize is the base value, and DataViewUtils may override
                // it per column position.
                return DataViewUtils.GetHeaderFontSize(grid.Layout,
                                                    grid.DataViewConfigurationProperties.FontSize,
                                                    grid.Table,
                                                    grid.RowFormatterSettings,
                                                    column.PositionInDataTable);
            }

            // Fallback size used while the column, the grid or its table is still missing.
            return 11d;
        }
    }

    /// <summary>
    /// Converts bool to the appropriate font family for the bound Header
    /// </summary>
    public class DXHeaderToFontFamilyConverter : DXBaseHeaderConverter<DXHeaderToFontFamilyConverter>
    {
        /// <summary>
        /// Converts column to the appropriate font family for the Header
        /// </summary>
        /// <param name="values"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public override object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {

            // Returns a FontFamily derived from the grid's configured family and the column
            // position.
            BoardGridColumn column = values[0] as BoardGridColumn;
            DXGridControl grid = values[1] as DXGridControl;

            if (column != null && grid != null && grid.Table != null)
            {
                return DataViewUtils.GetHeaderFontFamily(grid.Layout,
                                                        grid.DataViewConfigurationProperties.FontFamily,
                                                        grid.Table,
                                                        grid.RowFormatterSettings,
                                                        column.PositionInDataTable);
            }

            // Fallback family used while the column, the grid or its table is still missing. A new
            // instance is built on every call.
            return new FontFamily("Segoe UI");
        }
    }


}
