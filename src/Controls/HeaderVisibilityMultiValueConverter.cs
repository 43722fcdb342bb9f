/*
 * A multi-binding converter that decides whether header labels are visible, from a boolean flag
 * and an orientation, and only converts in one direction.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace BoardToolbox.Controls
{
  public class HeaderVisibilityMultiValueConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture) 
        {
            // Returns null while either binding is unresolved, leaving the target without a
            // computed value.
            if (values[0] == DependencyProperty.UnsetValue || values[1] == DependencyProperty.UnsetValue)
                return null;
            if (!(bool)values[0])
                return Visibility.Visible;//if not showFirstRow then show labels
            // With the flag true, only Vertical gives Visible; for example (true, Horizontal)
            // gives Collapsed.
            return ((System.Windows.Controls.Orientation)values[1]) == System.Windows.Controls.Orientation.Vertical ? Visibility.Visible : Visibility.Collapsed;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            // Works one way only; a two-way binding that writes back will throw here.
            throw new NotImplementedException();
        }
    }
}
