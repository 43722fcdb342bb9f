using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace BoardUtilities
{
    /// <summary>
    /// Shows an element when the bound value is true and hides it otherwise, keeping its place
    /// in the layout (<see cref="Visibility.Hidden"/>).
    /// </summary>
    public class BoolVisibilityConverter : IValueConverter
    {
        /// <summary>
        /// true gives Visible, anything else Hidden.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool && (bool)value ? Visibility.Visible : Visibility.Hidden;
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
