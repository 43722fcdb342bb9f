/*
 * Turns a CornerRadius into padding. Each side takes the larger radius of its two corners, scaled
 * by a four-value double array passed as the parameter.
 */
using System;
using System.Linq;
using System.Windows.Data;

namespace BoardToolbox.Controls
{    public class PaddingConverter : IValueConverter
    {

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (!(value is System.Windows.CornerRadius))
                return new System.Windows.Thickness(0);

            System.Windows.CornerRadius crn = (System.Windows.CornerRadius)value;
            // Despite the variable names, these are left, top, right and bottom in Thickness
            // order. Example: CornerRadius(10,4,6,2) with factors {0.5,0.5,0.5,0.5} gives
            // Thickness(5,5,3,3).
            double topLeft = Math.Max(crn.TopLeft, crn.BottomLeft);
            double topRight = Math.Max(crn.TopLeft, crn.TopRight);
            double bottomLeft = Math.Max(crn.TopRight, crn.BottomRight);
            double bottomRight = Math.Max(crn.BottomRight, crn.BottomLeft);


            double[] pars = parameter as double[];
            // A missing parameter or one without exactly four factors gives zero padding.
            if (pars == null || pars.Length != 4)
                return new System.Windows.Thickness(0);

            return new System.Windows.Thickness(topLeft * pars[0], topRight * pars[1], bottomLeft * pars[2], bottomRight * pars[3]);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
