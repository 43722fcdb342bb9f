using BoardClientLibrary.DataStructures;
using BoardSharedStructures;
using Infragistics.Windows.DataPresenter;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace BoardToolbox.Controls
{
    /// <summary>
    /// Implements an converter to convert from column if the control has a RowFormatter to bold or not.
    /// </summary>
    public class HeaderToBoldConverter : IMultiValueConverter
    {
        #region IMultiValueConverter Members
        /// <summary>
        /// This function converts the column index to its underlying data in order to discern if there is a cell or row formatter defined.
        /// It then returns the font in order to bold the font or not.
        /// </summary>
        /// <param name="values">The value produced by the binding source.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// A converted value. If the method returns null, the valid null value is used.
        /// </returns>
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Expects values[0] to be the header field and values[1] the grid control.
            Field value = values[0] as Field;
            DataViewAbstractControl gridControl = values[1] as DataViewAbstractControl;
            // The Guid tag marks a field that maps to a block. Row 0 is read further down, so the
            // table needs at least one row and the field index must be inside its columns.
            if (value != null && value.Tag is Guid && gridControl != null && gridControl.Layout != null && gridControl.Table != null && gridControl.Table.Rows.Count > 0 && value.Index < gridControl.Table.Columns.Count)
            {
                // Precedence runs row formatter, then block format, then the grid default. A
                // formatter that is not bold falls through to the block instead of forcing a
                // normal weight.
                if (gridControl.RowFormatterSettings.RowFormatterMode == RowFormatterMode.NONE_ROW)
                {
                    // The first data row is used to find the column's attribute and position; this
                    // cast assumes every cell holds a BoardDataViewValue.
                    BoardDataViewValue boardValue = (BoardDataViewValue)gridControl.Table.Rows[0][value.Index];
                    // The row formatter applies only when its element is formatted and the column
                    // belongs to the formatter's entity.
                    if (gridControl.RowFormatterSettings.RowFormatter != null && boardValue.ColumnAttribute != null && gridControl.RowFormatterSettings.RowFormatter.ContainsKey(boardValue.ColumnAttribute.ElementIdx) && gridControl.RowFormatterSettings.EntityIdx == boardValue.ColumnAttribute.EntityIdx)
                    {
                        var values1 = gridControl.RowFormatterSettings.RowFormatter[boardValue.ColumnAttribute.ElementIdx].GetBasedOnType(default(LTVGenum));

                        if (values1.IsBold) { return FontWeights.Bold; }
                    }
                }
                else if (gridControl.RowFormatterSettings.RowFormatterMode == RowFormatterMode.GROUP_ROW)
                {
                    BoardDataViewValue boardValue = (BoardDataViewValue)gridControl.Table.Rows[0][value.Index];
                    // In group mode the formatter is keyed by column position, not by element.
                    if (gridControl.RowFormatterSettings.GroupByRowFormatter != null && gridControl.RowFormatterSettings.GroupByRowFormatter.ContainsKey(boardValue.ColumnPosition))
                    {
                        var values1 = gridControl.RowFormatterSettings.GroupByRowFormatter[boardValue.ColumnPosition].GetBasedOnType(default(LTVGenum));

                        if (values1.IsBold) { return FontWeights.Bold; }
                    }
                }
                Block block = gridControl.Layout.CoreLayout.GetBlockByID((Guid)value.Tag);
                if(block != null && block.BlockFormat != null)
                {
                    var values1 = block.BlockFormat.GetBasedOnType(default(LTVGenum));
                    if (values1.IsBold)
                    {
                        return FontWeights.Bold;
                    }
                }
                // Grid-wide default weight when no row or block format asks for bold.
                return gridControl.DataViewConfigurationProperties.FontWeight;
            }
            // Null when the inputs are not ready, for example before the table has rows.
            return null;
        }
        /// <summary>
        /// This function is not implemented.
        /// </summary>
        /// <param name="value">The value that is produced by the binding target.</param>
        /// <param name="targetTypes">The array of types to convert to.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// An array of values that have been converted from the target value back to the source values.
        /// </returns>
        /// <exception cref="System.NotImplementedException"></exception>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            // Header styling is one-way.
            throw new System.NotImplementedException();
        }
        #endregion
    }
}
