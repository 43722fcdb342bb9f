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
    /// Implements an converter to convert from column if the control has a RowFormatter to a custom font family or not.
    /// </summary>
    public class HeaderToFontFamilyConverter : IMultiValueConverter
    {
        #region IMultiValueConverter Members
        /// <summary>
        /// This function converts the column index to its underlying data in order to discern if there is a cell or row formatter defined.
        /// It then returns the font family in order to set the font of the text.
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
            // Expects values[0] to be the header field, values[1] the grid control and values[2]
            // the header's current FontFamily.
            Field value = values[0] as Field;
            DataViewAbstractControl gridControl = values[1] as DataViewAbstractControl;
            
            // Make sure the column header is coming from the grid and columns are loaded, specifically making sure the Table is not null or empty as these will cause an issue when
            // trying to retrieve the column from the table.
            if (value != null && value.Tag is Guid && gridControl != null && gridControl.Layout != null && values[2] is FontFamily && gridControl.Table != null && gridControl.Table.Rows.Count > 0 && value.Index < gridControl.Table.Columns.Count)
            {
                // Precedence runs row or group formatter, then block format, then the family
                // passed in values[2]. A null family at any level means none is set.
                if (gridControl.RowFormatterSettings.RowFormatterMode == RowFormatterMode.NONE_ROW)
                {
                    // The first data row gives the column's attribute; this cast assumes every
                    // cell holds a BoardDataViewValue.
                    BoardDataViewValue boardValue = (BoardDataViewValue)gridControl.Table.Rows[0][value.Index];
                    if (gridControl.RowFormatterSettings.RowFormatter != null && boardValue.ColumnAttribute != null && gridControl.RowFormatterSettings.RowFormatter.ContainsKey(boardValue.ColumnAttribute.ElementIdx) && gridControl.RowFormatterSettings.EntityIdx == boardValue.ColumnAttribute.EntityIdx)
                    {
                        var values1 = gridControl.RowFormatterSettings.RowFormatter[boardValue.ColumnAttribute.ElementIdx].GetBasedOnType(default(LTVGenum));

                        FontFamily font = values1.FontFamily;
                        // A null family falls through to the block format instead of clearing the
                        // font.
                        if (font != null)
                        {
                            return font;
                        }
                    }
                }
                else if (gridControl.RowFormatterSettings.RowFormatterMode == RowFormatterMode.GROUP_ROW)
                {
                    BoardDataViewValue boardValue = (BoardDataViewValue)gridControl.Table.Rows[0][value.Index];
                    if (gridControl.RowFormatterSettings.GroupByRowFormatter != null && gridControl.RowFormatterSettings.GroupByRowFormatter.ContainsKey(boardValue.ColumnPosition))
                    {
                        var values1 = gridControl.RowFormatterSettings.GroupByRowFormatter[boardValue.ColumnPosition].GetBasedOnType(default(LTVGenum));

                        FontFamily font = values1.FontFamily;
                        // A null group family also falls through to the block and then to the
                        // family passed in.
                        if (font != null)
                        {
                            return font;
                        }
                    }
                }
                Block block = gridControl.Layout.CoreLayout.GetBlockByID((Guid)value.Tag);
                if (block != null && block.BlockFormat != null)
                {
                    var values1 = block.BlockFormat.GetBasedOnType(default(LTVGenum));

                    // If the block has no family, the family passed in is kept.
                    return values1.FontFamily != null ? values1.FontFamily : values[2];
                }
                // No block or no block format: keep the family passed in.
                return values[2];
            }
            // Null when the inputs are not ready, or values[2] is not a FontFamily.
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
            // Header font is one-way.
            throw new System.NotImplementedException();
        }
        #endregion
    }
}
