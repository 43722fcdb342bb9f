/*
 * Turns a double into a margin string whose top is minus twice the value, e.g. 7.5 gives
 * "5,-15,5,5".
 */
using System;
using System.Windows.Data;

namespace BoardToolbox.Controls
{
    public class PieChartMarginConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The value must be a boxed double or the cast throws.
            double param = ((double)value)*2;
            return String.Format("5,-{0},5,5",param);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
