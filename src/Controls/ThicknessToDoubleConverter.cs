using System;
using System.Windows;
using System.Windows.Data;

namespace BoardToolbox.Controls
{
    /// <summary>
    /// Converts a thickness to its left value and a number back to a uniform thickness
    /// </summary>
    public class ThicknessToDoubleConverter : BaseConverter<ThicknessToDoubleConverter>, IValueConverter
    {
        /// <summary>
        /// Converts the thickness to its left value.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Only the left side is shown, and the value must be a Thickness, or the unboxing
            // throws.
            return ((Thickness)value).Left;
        }

        /// <summary>
        /// Converts a number text back to a uniform thickness.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Text that doesn't parse in the binding culture throws FormatException and null
            // throws. A valid number sets all four sides, so 5 becomes (5,5,5,5).
            return new Thickness(double.Parse((string)value, culture));
        }
    }
}
