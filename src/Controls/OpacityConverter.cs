/*
 * Maps a bool binding to opacity: true gives 0.8 and false gives 1, and only the forward direction
 * is implemented.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace BoardToolbox.Controls
{
    public class OpacityConverter : BaseConverter<OpacityConverter>, IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (bool)value ? 0.8 : 1;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
