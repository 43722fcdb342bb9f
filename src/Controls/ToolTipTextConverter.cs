/*
 * Builds a multi-line tooltip for a chart data point. The first line is "Series: " and the title
 * from the view model behind the point's series. Convert then picks a helper by the point's type,
 * and each helper appends its own lines to the shared StringBuilder and returns its text.
 * ConvertBack throws.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Data;
using Telerik.Charting;

namespace BoardToolbox.Controls
{
    /// <summary>
    /// Builds the tooltip text of a data point
    /// </summary>
    public class ToolTipTextConverter : IValueConverter
    {
        /// <summary>
        /// Converts the data point to its tooltip text.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The parent's presenter must be a FrameworkElement whose DataContext is a
            // BoardSeriesViewModel. Otherwise these direct casts throw InvalidCastException, and a
            // null value throws before any type check runs.
            var presenter = (FrameworkElement)((ChartNode)((ChartNode)value).Parent).Presenter;
            var title = ((BoardSeriesViewModel)presenter.DataContext).Title;
            var tooltipText = new StringBuilder("Series: ").Append(title).Append("\n");

            // The checks run in this order and the first match returns.
            if (value is CategoricalDataPoint)
            {
                return CategoricalDataPointTooltipText((CategoricalDataPoint)value, tooltipText);
            }

            if (value is RangeDataPoint)
            {
                return RangeDataPointTooltipText((RangeDataPoint)value, tooltipText);
            }

            if (value is OhlcDataPoint)
            {
                return OhlcDataPointTooltipText((OhlcDataPoint)value, tooltipText);
            }

            // A point of any other type gets only the series line, and the StringBuilder is
            // returned as is, not as a string.
            return tooltipText;
        }

        private static string RangeDataPointTooltipText(RangeDataPoint dataPoint, StringBuilder tooltipText)
        {
            // For Low 3 and High 7 the text is "Series: <title>\nLow: 3\nHigh: 7", with no newline
            // after the last line.
            tooltipText.Append("Low: ").Append(dataPoint.Low).Append("\n");
            tooltipText.Append("High: ").Append(dataPoint.High);
            return tooltipText.ToString();
        }

        private static string OhlcDataPointTooltipText(OhlcDataPoint dataPoint, StringBuilder tooltipText)
        {
            tooltipText.Append("Open: ").Append(dataPoint.Open).Append("\n");
            tooltipText.Append("High: ").Append(dataPoint.High).Append("\n");
            tooltipText.Append("Low: ").Append(dataPoint.Low).Append("\n");
            tooltipText.Append("Close: ").Append(dataPoint.Close);
            return tooltipText.ToString();
        }

        private static string CategoricalDataPointTooltipText(CategoricalDataPoint dataPoint, StringBuilder tooltipText)
        {
            // The cast to object makes Append use its object overload, so the value's own ToString
            // sets the text.
            tooltipText.Append("Value: ").Append((object)dataPoint.Value);
            return tooltipText.ToString();
        }

        /// <summary>
        /// Converts the back.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
