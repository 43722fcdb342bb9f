using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace BoardUILibrary
{
    /// <summary>
    /// Turns the size of a scrollable area into the size a control may take in it without making
    /// the scroll bars appear: the thickness of a scroll bar is left free.
    /// </summary>
    public class ScrollAreaSizeConverter : IValueConverter
    {
        /// <summary>
        /// Gives the size of the area less the thickness of a scroll bar, never below zero.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is double) || double.IsNaN((double)value) || double.IsInfinity((double)value))
                return DependencyProperty.UnsetValue;
            return Math.Max(0, (double)value - SystemParameters.ScrollWidth);
        }

        /// <summary>
        /// The size of the area is not set from the size of the control.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }
}
