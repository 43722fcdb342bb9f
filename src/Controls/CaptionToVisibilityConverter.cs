/*
 * Binding converter that collapses an element when its caption is missing or empty and shows it
 * otherwise; it converts one way only.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace BoardToolbox.Controls
{
    public class CaptionToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A value whose ToString gives an empty string also collapses, not only null.
            if (value == null || string.IsNullOrEmpty(value.ToString()))
            {
                return Visibility.Collapsed;
            }

            return Visibility.Visible;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
