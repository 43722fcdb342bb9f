/*
 * Multiplies a numeric binding value by a numeric converter parameter, in one direction only. For
 * example, value 2 with parameter "3" gives 6.0.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace BoardToolbox.Controls
{
    public class StrokeThicknessToMarkersConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return null;
            }

            double stroke = 1, multiplyer = 1;

            // TryParse overwrites the initial 1 even when it fails, so an unparseable value or
            // parameter makes the result 0. Only a null parameter keeps the multiplier at 1.
            double.TryParse(value.ToString(), out stroke);
            if (parameter != null)
            {
                double.TryParse(parameter.ToString(), out multiplyer);
            }

            return stroke * multiplyer;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
