using System;
using System.Globalization;
using System.Windows.Data;

namespace BoardUILibrary
{
    /// <summary>
    /// Binds a flag to its opposite: true becomes false and false becomes true, both ways.
    /// </summary>
    public class BoolInverseConverter : IValueConverter
    {
        /// <summary>
        /// Gives the opposite of the flag; a value that is not a flag is left as it is.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool ? (object)!(bool)value : value;
        }

        /// <summary>
        /// Gives the opposite of the flag; a value that is not a flag is left as it is.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool ? (object)!(bool)value : value;
        }
    }
}
