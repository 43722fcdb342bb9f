/*
 * Maps grid cell values to and from a checkbox state, and decides whether a checkbox cell is
 * shown. DXCheckboxConverter treats any non-zero number or non-empty text as checked and writes
 * back 1 or 0. DXCheckBoxVisibilityConverter hides the checkbox only for L or G rows in a block
 * whose total mode is NoEdit, and shows it in every other case.
 */
using System;
using System.Windows.Data;
using System.Windows;
using BoardSharedStructures;

    namespace BoardToolbox.Controls.DXGrid
    {
    /// <summary>
    /// Converter for checkbox display
    /// </summary>
    public class DXCheckboxConverter : BaseConverter<DXCheckboxConverter>, System.Windows.Data.IValueConverter
    {
    /// <summary>
    /// Convert BoardDataViewValue to checkbox state
    /// </summary>
    /// <param name="value"></param>
    /// <param name="targetType"></param>
    /// <param name="parameter"></param>
    /// <param name="culture"></param>
    /// <returns></returns>
    public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {


        // An unset cell shows as unchecked rather than raising an error.
        if(value==null)
        return false;
 
        try
        {
        // Numeric values and numeric text are compared with zero, so 0 and "0" give false, while
        // 2.5 and "-1" give true.
        return System.Convert.ToDouble(value) != 0;
        }
        catch (Exception)
        {
           
            // Conversion failed, for example on "abc" or "", so only the text is checked: "abc" is
            // checked and "" is unchecked.
            return value.ToString() != string.Empty;
        }
        
        }

        /// <summary>
        /// Convert back to BoardDataViewValue
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
        // The value is unboxed as bool and stored as an int flag, so a checked box round-trips to
        // 1, which Convert reads back as true.
        if ((bool)value)
        {
        return 1;
        }
        return 0;
        }
    }

        public class DXCheckBoxVisibilityConverter : DXBaseMultiBindingConverter<DXCheckBoxVisibilityConverter>
        {
        public override object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {          
        var value = GetValueFromDataRowView(values);



        if (value != null && value.Owner != null)
        {

            var layout = value.Owner.Layout;

            // ContainsKey guards the Blocks indexer on the next lines, so a column whose block is
            // not in the layout keeps its checkbox visible.
            if (layout != null && value.ColumnAttribute != null && value.RowAttribute != null &&
                layout.CoreLayout.Blocks.ContainsKey(value.ColumnAttribute.BlockID))
            {
                if (value.RowAttribute.LTVGtype == LTVGenum.L || value.RowAttribute.LTVGtype == LTVGenum.G)
                {
                    if (layout.CoreLayout.Blocks[value.ColumnAttribute.BlockID].TotalMode == BoardUtilities.TotalModeEnum.NoEdit)
                    {
                        return Visibility.Collapsed;
                    }
                }

            }
        }

        return Visibility.Visible;
        }
        }
    }
