/*
 * Converts a boolean binding value into a brush for grid display: false maps to Brushes.Gray and
 * true to Brushes.Black.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace BoardToolbox.Controls.DXGrid {
    public class BoolToBrushConverter : BaseConverter<BoolToBrushConverter>, IValueConverter{
        #region IValueConverter Members

        /// <summary>
        /// The value is cast straight to bool, so a null or non-bool value throws instead of
        /// picking a brush.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            if(!(bool)value)
                return Brushes.Gray;
            return Brushes.Black;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            throw new NotImplementedException();
        }

        #endregion
    }
}
