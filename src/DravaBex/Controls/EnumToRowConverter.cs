/*
 * One-way binding converter that turns a VerticalAlignmentType value into a grid row number;
 * ConvertBack throws.
 */
using System;
using System.Windows.Data;
using System.Globalization;
using BoardToolbox.Controls;

namespace DravaBex.Controls
{
    public class EnumToRowConverter : BaseConverter<EnumToRowConverter>, IValueConverter
    {
        #region Implementation of IValueConverter

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The enum's underlying number becomes the row; any other value, including null, gives
            // row 0.
            return value is VerticalAlignmentType ? (int) value : 0;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
