/*
 * One-way binding converter that shows an element only when a count is greater than one and
 * collapses it otherwise.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Globalization;

namespace DravaBex.Controls
{
    public class ListCountToCollapsedConverter : BaseConverter<ListCountToCollapsedConverter>, IValueConverter
    {
        #region Implementation of IValueConverter

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // For example, 0 or 1 gives Collapsed and 2 gives Visible; the value must be a boxed
            // int.
            return ((int) value) > 1 ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
