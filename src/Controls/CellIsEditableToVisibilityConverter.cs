using BoardSharedStructures;
using BoardUtilities;
using System;
using System.Windows;

namespace BoardToolbox.Controls
{
    using System.Globalization;
    using System.Windows.Data;

    /// <summary>
    /// Multi-converter that furnishes a Visibility value determining whether allocated
    /// controls should be displayed or not
    /// </summary>
    public class CellIsEditableToVisibilityConverter : IMultiValueConverter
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
            // values[0] must be the cell value and values[1] the hosting data view control; a
            // missing or wrongly typed binding gives null here and the cell stays collapsed, but
            // fewer than two values throws.
            var boardDataViewValue = values[0] as BoardDataViewValue;
            var dataViewAbstractControl = values[1] as DataViewAbstractControl;

            if (boardDataViewValue != null && boardDataViewValue.ColumnAttribute != null && dataViewAbstractControl != null)
            {
                // The block is looked up by the column's block ID; if the column refers to a block
                // no longer in the layout, the result is null and the cell is collapsed.
                var currentBlock = dataViewAbstractControl.Layout.CoreLayout.GetBlockByID(boardDataViewValue.ColumnAttribute.BlockID);

                // Editability is decided in one call that combines whether the block accepts data
                // entry for this column type, the last layout analysis, the table and whether the
                // block has locked totals; the false argument is passed through unchanged.
                if (currentBlock != null &&
                    DataViewUtils.CellIsEditable(
                                                 boardDataViewValue,
                                                 dataViewAbstractControl.Layout.CoreLayout,
                                                 DataViewAbstractControl.CanDoDataEntryOnBlock(
                                                                                               dataViewAbstractControl.LastLayoutAnalysis,
                                                                                               dataViewAbstractControl.Layout.CoreLayout,
                                                                                               currentBlock,
                                                                                               boardDataViewValue.ColumnAttribute.ColumnType),
                                                 false,
                                                 dataViewAbstractControl.LastLayoutAnalysis,
                                                 dataViewAbstractControl.Table,
                                                 dataViewAbstractControl.HasLockedTotals(currentBlock.ID)))
                {
                    return Visibility.Visible;
                }

                // Non-editable cells collapse rather than hide, so they take no space in the cell
                // template.
                return Visibility.Collapsed;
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
        /// <exception cref="System.NotImplementedException"></exception>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
