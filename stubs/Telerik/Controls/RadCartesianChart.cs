// Stand-in for Telerik UI for WPF (ChartView): the cartesian chart. It holds its series, its grid
// and its horizontal and vertical axes; nothing is drawn.
using System.Collections;
using System.Windows;
using Telerik.Windows.Controls.ChartView;

namespace Telerik.Windows.Controls
{
    /// <summary>
    /// A chart of series drawn on a horizontal and a vertical axis.
    /// </summary>
    public class RadCartesianChart : RadChartBase
    {
        /// <summary>
        /// The grid lines behind the plot area.
        /// </summary>
        public static readonly DependencyProperty GridProperty = DependencyProperty.Register(
            "Grid", typeof(CartesianChartGrid), typeof(RadCartesianChart), new PropertyMetadata(null));

        /// <summary>
        /// The axis along the bottom (or top) of the plot area.
        /// </summary>
        public static readonly DependencyProperty HorizontalAxisProperty = DependencyProperty.Register(
            "HorizontalAxis", typeof(CartesianAxis), typeof(RadCartesianChart), new PropertyMetadata(null, OnAxisChanged));

        /// <summary>
        /// The axis along the left (or right) of the plot area.
        /// </summary>
        public static readonly DependencyProperty VerticalAxisProperty = DependencyProperty.Register(
            "VerticalAxis", typeof(CartesianAxis), typeof(RadCartesianChart), new PropertyMetadata(null, OnAxisChanged));

        private readonly ChartSeriesCollection<CartesianSeries> _series = new ChartSeriesCollection<CartesianSeries>();

        /// <summary>
        /// Creates a cartesian chart with no series and no axes.
        /// </summary>
        public RadCartesianChart()
        {
            TrackChildren(_series);
        }

        /// <summary>
        /// The series of the chart.
        /// </summary>
        public ChartSeriesCollection<CartesianSeries> Series
        {
            get { return _series; }
        }

        /// <summary>
        /// Gets or sets the grid lines behind the plot area.
        /// </summary>
        public CartesianChartGrid Grid
        {
            get { return (CartesianChartGrid)GetValue(GridProperty); }
            set { SetValue(GridProperty, value); }
        }

        /// <summary>
        /// Gets or sets the horizontal axis.
        /// </summary>
        public CartesianAxis HorizontalAxis
        {
            get { return (CartesianAxis)GetValue(HorizontalAxisProperty); }
            set { SetValue(HorizontalAxisProperty, value); }
        }

        /// <summary>
        /// Gets or sets the vertical axis.
        /// </summary>
        public CartesianAxis VerticalAxis
        {
            get { return (CartesianAxis)GetValue(VerticalAxisProperty); }
            set { SetValue(VerticalAxisProperty, value); }
        }

        internal override IList SeriesItems
        {
            get { return _series; }
        }
    }
}
