using System;
using System.Windows;
using BoardSharedStructures;
using BoardUtilities;
using System.Windows.Data;

namespace BoardToolbox.Controls
{
    using System.Globalization;

    /// <summary>
    /// Multi-converter that furnishes a Visibility value determining whether allocated 
    /// controls should be displayed or not
    /// </summary>
    public class DwButtonVisibilityConverter : IMultiValueConverter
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
            // values[0] is the cell value and values[1] the DataViewLayout whose blocks, actions
            // and appearances decide the button.
            var value = values[0] as BoardDataViewValue;
            var layout = values[1] as DataViewLayout;

            if (value != null && layout != null)
            {
                // If it's locked, just hide it.
                if (value.IsLocked)
                {
                    return Visibility.Collapsed;
                }

                // We need to always allow on an empty ByRow.
                var newValue = value as NewRowValue;
                // A new row with an entity index above zero always shows the button, before any
                // column or block check.
                if (newValue != null && newValue.EntityIdx > 0)
                {
                    return Visibility.Visible;
                }

                if (value.ColumnAttribute == null)
                {
                    return Visibility.Collapsed;
                }

                var block = layout.CoreLayout.GetBlockByID(value.ColumnAttribute.BlockID);
                if (block == null)
                {
                    return Visibility.Collapsed;
                }

                // The block's suggested values decide whether editing goes through a combo list or
                // the modal.
                var suggestedValuesType = block.SuggestedValues.GetSuggestedValuesType();

                // Total rows and cells without a row attribute never show the button.
                if (value.RowAttribute != null && (value.RowAttribute.LTVGtype != LTVGenum.Total))
                {
                    // If it's a combo it depends on the settings...
                    if ((suggestedValuesType == SuggestedValuesType.SpecifiedList || suggestedValuesType == SuggestedValuesType.QueryList) &&
                        !layout.BlocksActions.ContainsKey(value.ColumnAttribute.BlockID) &&
                        (!layout.BlocksAppearance.ContainsKey(value.ColumnAttribute.BlockID) || layout.BlocksAppearance[value.ColumnAttribute.BlockID] != BlockAppearance.Combobox))
                    {
                        return Visibility.Collapsed;
                    }

                    // .. for other types of cube we show the button that opens the modal.
                    return Visibility.Visible;
                }
            }
            
            return Visibility.Collapsed;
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
        /// <exception cref="NotImplementedException"></exception>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
