using System;
using BoardUtilities;
using System.Windows.Data;
using System.Globalization;

namespace BoardToolbox
{
    public class InverseBoolConverter : System.Windows.Data.BaseConverter<InverseBoolConverter>, IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(bool) value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
