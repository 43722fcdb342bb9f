using BoardClientLibrary.DataStructures;
using BoardSharedStructures;
using Infragistics.Windows.DataPresenter;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace BoardToolbox.Controls
{
    /// <summary>
    /// Implements an converter to convert from column if the control has a RowFormatter to foreground color or not.
    /// </summary>
    public class HeaderToForegroundConverter : IMultiValueConverter
    {
        #region IMultiValueConverter Members
        /// <summary>
        /// This function converts the column index to its underlying data in order to discern if there is a cell or row formatter defined.
        /// It then returns the foreground color in order to set the foreground color or not.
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
            
            // Make sure the column header is coming from the grid and columns are loaded, specifically making sure the Table is not null or empty as these will cause an issue when
            // trying to retrieve the column from the table.
            if (value != null && value.Tag is Guid && gridControl != null && gridControl.Layout != null && gridControl.Table != null && gridControl.Table.Rows.Count > 0 && value.Index < gridControl.Table.Columns.Count)
            {
                // Precedence runs row or group formatter, then block format, then the grid header
                // default. Each level counts only if its brush is not transparent.
                if (gridControl.RowFormatterSettings.RowFormatterMode == RowFormatterMode.NONE_ROW)
                {
                    // The first data row gives the column's attribute; this cast assumes every
                    // cell holds a BoardDataViewValue.
                    BoardDataViewValue boardValue = (BoardDataViewValue)gridControl.Table.Rows[0][value.Index];

                    // If the EntityIdx is equal to the EntityIdx in the BoardValue, then there is a defined Cell Formatter for this entity and element pair, return the defined Color.
                    if (gridControl.RowFormatterSettings.RowFormatter != null && boardValue.ColumnAttribute != null && gridControl.RowFormatterSettings.RowFormatter.ContainsKey(boardValue.ColumnAttribute.ElementIdx) && gridControl.RowFormatterSettings.EntityIdx == boardValue.ColumnAttribute.EntityIdx)
                    {
                        var values1 = gridControl.RowFormatterSettings.RowFormatter[boardValue.ColumnAttribute.ElementIdx].GetBasedOnType(default(LTVGenum));

                        var brush1 = values1.Foreground;
                        // A transparent brush means no colour is set, so the lookup moves on to
                        // the block format.
                        if (!brush1.IsTransparent())
                        {
                            return brush1;
                        }
                    }
                }
                else if (gridControl.RowFormatterSettings.RowFormatterMode == RowFormatterMode.GROUP_ROW)
                {
                    BoardDataViewValue boardValue = (BoardDataViewValue)gridControl.Table.Rows[0][value.Index];
                    
                    // If the Column Position is in the GroupByRowFormatter, then there is a defined GroupBy Formatter for this entity's element pair, return the defined color.
                    if (gridControl.RowFormatterSettings.GroupByRowFormatter != null && gridControl.RowFormatterSettings.GroupByRowFormatter.ContainsKey(boardValue.ColumnPosition))
                    {
                        var values1 = gridControl.RowFormatterSettings.GroupByRowFormatter[boardValue.ColumnPosition].GetBasedOnType(default(LTVGenum));

                        var brush1 = values1.Foreground;
                        // A transparent group brush also falls through to the block and then to
                        // the default.
                        if (!brush1.IsTransparent())
                        {
                            return brush1;
                        }
                    }
                }
                // The block is found from the Guid in the field tag that was checked above.
                Block block = gridControl.Layout.CoreLayout.GetBlockByID((Guid)value.Tag);

                // If the Block is defined in the Core Layout and has a Block Format defined, return the foreground color defined in the Block's Format.
                if(block != null && block.BlockFormat != null)
                {
                    var values1 = block.BlockFormat.GetBasedOnType(default(LTVGenum));
                    var brush1 = values1.Foreground;
                    // If the block format's brush is also transparent, the grid header default is
                    // used.
                    if (!brush1.IsTransparent())
                    {
                        return brush1;
                    }
                }
                // Return the default if no formatter or block formatter is used.
                return gridControl.DataViewConfigurationProperties.HeaderForeground;
            }
            // Null when the field, grid, layout or table rows are not ready yet.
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
            // Header colour is one-way.
            throw new System.NotImplementedException();
        }
        #endregion
    }
}
