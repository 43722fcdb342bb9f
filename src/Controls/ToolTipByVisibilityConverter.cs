/*
 * Converts a pair of bound values into a Visibility for a multi-binding. It returns Collapsed only
 * when the first value is the boolean false and the second is Visibility.Visible; every other
 * input, including wrong types, gives Visible. ConvertBack is not supported.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace BoardToolbox.Controls
{
    public class ToolTipByVisibilityConverter: BaseConverter<ToolTipByVisibilityConverter>, IMultiValueConverter
    {

        #region Implementation of IMultiValueConverter

        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The type checks come before the casts, so non-bool or non-Visibility inputs fall
            // through to Visible instead of throwing.
            if (values[0] is bool && !(bool)values[0] && values[1] is Visibility && (Visibility)values[1] == Visibility.Visible)
            {
                return Visibility.Collapsed;
            }
            
            return Visibility.Visible;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
