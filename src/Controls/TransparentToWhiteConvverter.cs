/*
 * Value converter that returns Brushes.White for the Brushes.Transparent instance or for a value
 * whose text is "#00FFFFFF". Anything else, null included, passes through unchanged.
 */
using System;
using BoardServerInterface;

using System.Windows.Media;
using System.Windows.Data;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using BoardUtilities;

using BoardSharedStructures;

using BoardBaseClasses;
namespace BoardToolbox.Controls
{
    public class TransparentToWhiteConvverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The brush test is reference equality, so another transparent brush matches only
            // through its string form, and a transparent black "#00000000" does not match.
            if ((value is Brush && ((Brush)(value)) == Brushes.Transparent) || (value != null && !string.IsNullOrEmpty(value.ToString()) && value.ToString() == "#00FFFFFF"))
            {
                return Brushes.White;

            }
            return value;

        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
