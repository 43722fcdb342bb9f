using BoardSharedStructures;
using BoardUtilities;
using System;
using System.Windows.Media;

namespace BoardToolbox.Controls
{
    using System.Globalization;
    using System.Windows.Data;

    /// <summary>
    /// Multi-converter that provides the appropriate ImageSource of the flag related to a given block in a DataViewLayout
    /// </summary>
    public class AlertImageSourceConverter : IMultiValueConverter
    {
        /// <summary>
        /// Converts source values to a value for the binding target
        /// </summary>
        /// <param name="values">Values from binding sources</param>
        /// <param name="targetType">Value type at binding target</param>
        /// <param name="parameter">Optional parameter</param>
        /// <param name="culture">Culture Info</param>
        /// <returns>Value format for binding target</returns>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // values[0] is the cell value and values[1] the data-entry data view that supplies
            // layout, table and alert settings.
            var value = values[0] as BoardDataViewValue;
            var dataViewDataEntry = values[1] as IDataEntryDataview;

            if (value != null && value.ColumnAttribute != null && dataViewDataEntry != null && dataViewDataEntry.Layout != null)
            {
                var layout = dataViewDataEntry.Layout.CoreLayout;
                var block = layout.GetBlockByID(value.ColumnAttribute.BlockID);

                // An alert is drawn only when the cell shows text, the block's alerts are set to
                // Visible, and GetAlertBrush reports a match; the order matters because alertBrush
                // is only assigned by that last call.
                if (block != null && !string.IsNullOrWhiteSpace(value.FormattedValue) && block.AlertType == AlertTypeEnum.Visible &&
                    block.GetAlertBrush(layout, value, dataViewDataEntry.Table, out Brush alertBrush, dataViewDataEntry.DataViewConfigurationProperties.EnableAlertsDesaturation))
                {
                    // A new AlertCircle is built on every conversion, carrying the brush chosen
                    // for this cell's value.
                    return new AlertCircle(alertBrush);
                }
                else
                {
                    // Null rather than an empty image, so the image slot stays blank for cells
                    // without an alert.
                    return null;
                }
            }

            return null;
        }

        /// <summary>
        /// Converts a value.
        /// </summary>
        /// <param name="value">The value that is produced by the binding target.</param>
        /// <param name="targetTypes">The array of types to convert to. The array length indicates the number and types of values that are suggested for the method to return.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// An array of values that have been converted from the target value back to the source values.
        /// </returns>
        /// <exception cref="System.NotImplementedException"></exception>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
