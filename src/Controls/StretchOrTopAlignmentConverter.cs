/*
 * Maps a boolean to a vertical alignment, true to Stretch and false to Top, and works in one
 * direction only.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace BoardToolbox.Controls
{
    public class StretchOrTopAlignmentConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The unboxing cast throws if the value is null or not a bool.
            return (bool)value ? VerticalAlignment.Stretch : VerticalAlignment.Top;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
