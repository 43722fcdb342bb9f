/*
 * Hides a cell's check box when its row attribute is a range and the column's block totals by
 * maximum. Every other case, including missing or wrongly typed inputs, leaves it visible.
 */
using BoardSharedStructures;
using BoardUtilities;
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace BoardToolbox.Controls
{
    public class CheckBoxVisibilityConverter : System.Windows.Data.BaseConverter<CheckBoxVisibilityConverter>, IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Both inputs are read by position, so the binding must supply at least two values. A
            // wrong type becomes null through the as cast and falls through to Visible.
            var data = values[0] as BoardDataViewValue;
            var layout = values[1] as DataViewLayout;

            if (data != null && layout != null && data.ColumnAttribute != null && data.RowAttribute != null)
            {
                if (layout.CoreLayout.Blocks.ContainsKey(data.ColumnAttribute.BlockID))
                {
                    if (data.RowAttribute.LTVGtype == LTVGenum.AttributeRange || data.RowAttribute.LTVGtype == LTVGenum.DetailAttributeRange)
                    {
                        // For example, a DetailAttributeRange row in a block whose TotalMode is
                        // Max is collapsed, while the same row under any other mode stays visible.
                        if (layout.CoreLayout.Blocks[data.ColumnAttribute.BlockID].TotalMode == TotalModeEnum.Max)
                        {
                            return Visibility.Collapsed;
                        }
                    }
                }

            }
            return Visibility.Visible;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
