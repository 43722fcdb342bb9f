/*
 * One-way binding converter that turns a font size into equal left and right margins of half that
 * size, with zero top and bottom.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Globalization;

namespace DravaBex.Controls
{
    public class FontSizeToMarginConverter : BaseConverter<FontSizeToMarginConverter>, IValueConverter
    {
        #region Implementation of IValueConverter

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value must be a boxed double or the unbox fails; for example, 22 gives a
            // Thickness of 11, 0, 11, 0.
            var width = (double) value/2;
            return new Thickness(width, 0, width, 0);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
