using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace BoardUtilities
{
    /// <summary>
    /// Decides whether a control's placeholder is shown. The values are: whether a layout has
    /// been drawn, whether the screen is in design mode, and the layout itself. The placeholder
    /// is shown only in design mode, while there is no layout or nothing has been drawn.
    /// </summary>
    public class WatermarkVisibilityConverter : IMultiValueConverter
    {
        /// <summary>
        /// Visible or Collapsed, as described on the class.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            bool layoutRendered = values != null && values.Length > 0 && values[0] is bool && (bool)values[0];
            bool isDesignMode = values != null && values.Length > 1 && values[1] is bool && (bool)values[1];
            bool hasLayout = values != null && values.Length > 2 && values[2] != null && values[2] != DependencyProperty.UnsetValue;
            return isDesignMode && (!hasLayout || !layoutRendered) ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// Not supported: the visibility cannot be turned back into its sources.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
