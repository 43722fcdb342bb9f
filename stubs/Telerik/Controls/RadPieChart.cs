// Stand-in for Telerik UI for WPF (ChartView): the pie chart. It holds its pie series and label
// strategy; no slices are drawn.
using System.Collections;
using System.Windows;
using System.Windows.Markup;
using Telerik.Windows.Controls.ChartView;

namespace Telerik.Windows.Controls
{
    /// <summary>
    /// A chart of pie series.
    /// </summary>
    [ContentProperty("Series")]
    public class RadPieChart : RadChartBase
    {
        /// <summary>
        /// How the slice labels are placed.
        /// </summary>
        public static readonly DependencyProperty SmartLabelsStrategyProperty = DependencyProperty.Register(
            "SmartLabelsStrategy", typeof(PieChartSmartLabelsStrategy), typeof(RadPieChart), new PropertyMetadata(null));

        private readonly ChartSeriesCollection<PieSeries> _series = new ChartSeriesCollection<PieSeries>();

        /// <summary>
        /// Creates a pie chart with no series.
        /// </summary>
        public RadPieChart()
        {
            TrackChildren(_series);
        }

        /// <summary>
        /// The series of the chart.
        /// </summary>
        public ChartSeriesCollection<PieSeries> Series
        {
            get { return _series; }
        }

        /// <summary>
        /// Gets or sets how the slice labels are placed.
        /// </summary>
        public PieChartSmartLabelsStrategy SmartLabelsStrategy
        {
            get { return (PieChartSmartLabelsStrategy)GetValue(SmartLabelsStrategyProperty); }
            set { SetValue(SmartLabelsStrategyProperty, value); }
        }

        internal override IList SeriesItems
        {
            get { return _series; }
        }
    }
}
