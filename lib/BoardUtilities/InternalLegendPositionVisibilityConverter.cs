using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace BoardUtilities
{
    /// <summary>
    /// Decides whether a chart's own legend is shown. The values are: the chart settings, the
    /// "legend visible" flag and the legend position. The legend is shown when it is switched on
    /// and has a position other than <see cref="ChartLegendPosition.None"/>.
    /// </summary>
    public class InternalLegendPositionVisibilityConverter : IMultiValueConverter
    {
        /// <summary>
        /// A boolean, or a <see cref="Visibility"/> when the target asks for one.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            bool isLegendVisible = values != null && values.Length > 1 && values[1] is bool && (bool)values[1];
            bool hasPosition = values != null && values.Length > 2 && values[2] is ChartLegendPosition && (ChartLegendPosition)values[2] != ChartLegendPosition.None;
            bool visible = isLegendVisible && hasPosition;
            if (targetType == typeof(Visibility))
            {
                return visible ? Visibility.Visible : Visibility.Collapsed;
            }
            return visible;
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
