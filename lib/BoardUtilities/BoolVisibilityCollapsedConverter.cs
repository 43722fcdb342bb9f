using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace BoardUtilities
{
    /// <summary>
    /// Shows an element when the bound value is true and removes it from the layout otherwise
    /// (<see cref="Visibility.Collapsed"/>).
    /// </summary>
    public class BoolVisibilityCollapsedConverter : IValueConverter
    {
        /// <summary>
        /// true gives Visible, anything else Collapsed.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool && (bool)value ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// Visible gives true, anything else false.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is Visibility && (Visibility)value == Visibility.Visible;
        }
    }
}
