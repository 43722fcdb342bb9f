using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.ChartView;

namespace BoardToolbox.Controls
{
    /// <summary>
    /// Interaction logic for BoardPieChart.xaml
    /// </summary>
    public partial class BoardPieChart
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BoardPieChart"/> class.
        /// </summary>
        public BoardPieChart()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Gets the specific chart.
        /// </summary>
        public override RadChartBase SpecificChart
        {
            get { return Chart; }
        }

        /// <summary>
        /// Manages the grouping: no grouping in a pie chart
        /// </summary>
        public override void ManageGrouping()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Gets the series.0
        /// </summary>
        /// <value>
        /// The series.1
        /// </value>
        public override List<ChartSeries> Series
        {
            get
            {
                // Each element of the Chart's series collection is cast to ChartSeries, so an
                // element of any other type throws here. The list is a fresh copy, and changing it
                // does not change the chart.
                return Chart.Series.Select(item => (ChartSeries) item).ToList();
            }
        }
    }

    /// <summary>
    /// Visibility of labels in pie chart depending on the label mode
    /// </summary>
    public class PieLabelModeToVisibilityConverter : BaseConverter<PieLabelModeToVisibilityConverter>, IValueConverter
    {
        /// <summary>
        /// Converts a value. 
        /// </summary>
        /// <returns>
        /// A converted value. If the method returns null, the valid null value is used.
        /// </returns>
        /// <param name="value">The value produced by the binding source.</param><param name="targetType">The type of the binding target property.</param><param name="parameter">The converter parameter to use.</param><param name="culture">The culture to use in the converter.</param>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The value is unboxed without a check, so a null or a non-PieLabelModeType binding
            // value throws before the parameter is even read.
            PieLabelModeType mode = (PieLabelModeType)value;
            var labelType = parameter as string;

            // With no parameter the mode value itself is handed back unchanged, not a Visibility.
            if (string.IsNullOrEmpty(labelType))
            {
                return value;
            }

            // The parameter names which label part the bound element shows. The match is ordinal
            // and case-sensitive, so "percent" falls through to the final Visible.
            if (labelType.Equals("Percent"))
            {
                switch (mode)
                {
                    case PieLabelModeType.Value:
                        return Visibility.Collapsed;
                    case PieLabelModeType.Percent:
                        return Visibility.Visible;
                    case PieLabelModeType.PercentValue:
                        return Visibility.Visible;
                    case PieLabelModeType.ValueOnly:
                        return Visibility.Collapsed;
                    case PieLabelModeType.PercentOnly:
                        return Visibility.Visible;
                    case PieLabelModeType.CategoryOnly:
                        return Visibility.Collapsed;
                }
            }

            // The value part is hidden only for Percent, PercentOnly and CategoryOnly.
            if (labelType.Equals("Value"))
            {
                switch (mode)
                {
                    case PieLabelModeType.Value:
                        return Visibility.Visible;
                    case PieLabelModeType.Percent:
                        return Visibility.Collapsed;
                    case PieLabelModeType.PercentValue:
                        return Visibility.Visible;
                    case PieLabelModeType.ValueOnly:
                        return Visibility.Visible;
                    case PieLabelModeType.PercentOnly:
                        return Visibility.Collapsed;
                    case PieLabelModeType.CategoryOnly:
                        return Visibility.Collapsed;
                }
            }

            // The category part is hidden only for the ValueOnly and PercentOnly modes.
            if (labelType.Equals("Category"))
            {
                switch (mode)
                {
                    case PieLabelModeType.Value:
                        return Visibility.Visible;
                    case PieLabelModeType.Percent:
                        return Visibility.Visible;
                    case PieLabelModeType.PercentValue:
                        return Visibility.Visible;
                    case PieLabelModeType.ValueOnly:
                        return Visibility.Collapsed;
                    case PieLabelModeType.PercentOnly:
                        return Visibility.Collapsed;
                    case PieLabelModeType.CategoryOnly:
                        return Visibility.Visible;
                }
            }

            // Reached for an unknown parameter text or for a mode value outside the six listed
            // cases; either one shows the label.
            return Visibility.Visible;
        }

        /// <summary>
        /// Converts a value. 
        /// </summary>
        /// <returns>
        /// A converted value. If the method returns null, the valid null value is used.
        /// </returns>
        /// <param name="value">The value that is produced by the binding target.</param><param name="targetType">The type to convert to.</param><param name="parameter">The converter parameter to use.</param><param name="culture">The culture to use in the converter.</param>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
