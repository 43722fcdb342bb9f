// Stand-in for Telerik UI for WPF (ChartView): the polar (radar) chart. It holds its series, its
// polar (value) and radial (category) axes and its start angle; nothing is drawn.
using System.Collections;
using System.Windows;
using System.Windows.Markup;
using Telerik.Windows.Controls.ChartView;

namespace Telerik.Windows.Controls
{
    /// <summary>
    /// A chart of series laid out around a centre.
    /// </summary>
    [ContentProperty("Series")]
    public class RadPolarChart : RadChartBase
    {
        /// <summary>
        /// The value axis, from the centre outwards.
        /// </summary>
        public static readonly DependencyProperty PolarAxisProperty = DependencyProperty.Register(
            "PolarAxis", typeof(PolarAxis), typeof(RadPolarChart), new PropertyMetadata(null, OnAxisChanged));

        /// <summary>
        /// The axis around the chart.
        /// </summary>
        public static readonly DependencyProperty RadialAxisProperty = DependencyProperty.Register(
            "RadialAxis", typeof(Axis), typeof(RadPolarChart), new PropertyMetadata(null, OnAxisChanged));

        /// <summary>
        /// The angle, in degrees, where the radial axis starts.
        /// </summary>
        public static readonly DependencyProperty StartAngleProperty = DependencyProperty.Register(
            "StartAngle", typeof(double), typeof(RadPolarChart), new PropertyMetadata(0.0));

        private readonly ChartSeriesCollection<ChartSeries> _series = new ChartSeriesCollection<ChartSeries>();

        /// <summary>
        /// Creates a polar chart with no series.
        /// </summary>
        public RadPolarChart()
        {
            TrackChildren(_series);
        }

        /// <summary>
        /// The series of the chart.
        /// </summary>
        public ChartSeriesCollection<ChartSeries> Series
        {
            get { return _series; }
        }

        /// <summary>
        /// Gets or sets the value axis.
        /// </summary>
        public PolarAxis PolarAxis
        {
            get { return (PolarAxis)GetValue(PolarAxisProperty); }
            set { SetValue(PolarAxisProperty, value); }
        }

        /// <summary>
        /// Gets or sets the axis around the chart.
        /// </summary>
        public Axis RadialAxis
        {
            get { return (Axis)GetValue(RadialAxisProperty); }
            set { SetValue(RadialAxisProperty, value); }
        }

        /// <summary>
        /// Gets or sets the angle, in degrees, where the radial axis starts.
        /// </summary>
        public double StartAngle
        {
            get { return (double)GetValue(StartAngleProperty); }
            set { SetValue(StartAngleProperty, value); }
        }

        internal override IList SeriesItems
        {
            get { return _series; }
        }
    }
}
