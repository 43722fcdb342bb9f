using System;
using System.Windows.Data;
using Telerik.Charting;
using Telerik.Windows.Controls.ChartView;

namespace BoardToolbox.Controls
{
    /// <summary>
    /// Converter for the tooltip
    /// </summary>
    public class TooltipConverter : BaseConverter<TooltipConverter>, IValueConverter
    {
        /// <summary>
        /// Converts the values
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="targetType">Type of the target.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="culture">The culture.</param>
        /// <returns>A custom content of the tooltip</returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A value that is null or not a DataPoint gives empty tooltip content.
            var dataPoint = value as DataPoint;
            if (dataPoint == null)
            {
                return string.Empty;
            }

            var cdp = dataPoint.DataItem as BoardCategoricalDataPoint;
            // The point's Parent is cast without a check, so a point that has no ChartNode parent
            // throws here.
            var chartSeries = ((ChartNode)dataPoint.Parent).Presenter as ChartSeries;
            if (chartSeries == null)
            {
                return string.Empty;
            }

            // The tooltip function is read from the view model set as the series' DataContext. A
            // series bound to anything else shows no tooltip.
            var series = chartSeries.DataContext as BoardSeriesViewModel;
            if (series == null)
            {
                return string.Empty;
            }

            if (series.TooltipFunction != null)
            {
                // cdp is dereferenced here, so this line throws when the point's DataItem is not a
                // BoardCategoricalDataPoint.
                return series.TooltipFunction(cdp.GetDataViewValue());
            }
            return string.Empty;
        }

        /// <summary>
        /// Converts the back.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="targetType">Type of the target.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="culture">The culture.</param>
        /// <returns>The original</returns>
        /// <exception cref="System.NotImplementedException"></exception>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
