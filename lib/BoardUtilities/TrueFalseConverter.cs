using System;
using System.Globalization;
using System.Windows.Data;

namespace BoardUtilities
{
    /// <summary>
    /// Turns true into false and false into true, for example to make a box read-only outside
    /// design mode.
    /// </summary>
    public class TrueFalseConverter : IValueConverter
    {
        /// <summary>
        /// The negation of a boolean value; other values pass through.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool ? (object)!(bool)value : value;
        }

        /// <summary>
        /// The negation of a boolean value; other values pass through.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool ? (object)!(bool)value : value;
        }
    }
}
