/*
 * Turns a BitmapImage into tooltip text by reading its SelectedSeriesTypeProperty attached value,
 * converting it to a string and passing it through AddWhiteSpaceBeforeCapitalLetterOrNumber; any
 * other input yields an empty string.
 */
namespace BoardToolbox.Controls {
    using System;
    using System.Globalization;
    using System.Windows.Data;
    using System.Windows.Media.Imaging;
    using BoardUtilities;

    public class BitmapImageAttachedToTooltipConverter : IValueConverter {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
            var btmImg = value as BitmapImage;
            if (btmImg == null)
                return string.Empty;

            return btmImg.GetValue(NewChartCustomAttachedProperties.SelectedSeriesTypeProperty).ToString().AddWhiteSpaceBeforeCapitalLetterOrNumber();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
            throw new NotImplementedException();
        }
    }
}
