// Stand-in for Telerik UI for WPF (ChartView): the chart annotations (plot bands of a polar or a
// cartesian axis). They hold their settings; nothing is drawn.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Telerik.Windows.Controls.ChartView
{
    /// <summary>
    /// Something shown over a chart's plot area.
    /// </summary>
    public abstract class ChartAnnotation : Control
    {
        /// <summary>
        /// The order among the chart's elements: higher is drawn over lower.
        /// </summary>
        public static readonly DependencyProperty ZIndexProperty = DependencyProperty.Register(
            "ZIndex", typeof(int), typeof(ChartAnnotation), new PropertyMetadata(0));

        /// <summary>
        /// Gets or sets the order among the chart's elements.
        /// </summary>
        public int ZIndex
        {
            get { return (int)GetValue(ZIndexProperty); }
            set { SetValue(ZIndexProperty, value); }
        }
    }

    /// <summary>
    /// A band between two values of an axis, filled with a brush.
    /// </summary>
    public abstract class PlotBandAnnotationBase : ChartAnnotation
    {
        /// <summary>
        /// The value where the band starts.
        /// </summary>
        public static readonly DependencyProperty FromProperty = DependencyProperty.Register(
            "From", typeof(double), typeof(PlotBandAnnotationBase), new PropertyMetadata(0.0));

        /// <summary>
        /// The value where the band ends.
        /// </summary>
        public static readonly DependencyProperty ToProperty = DependencyProperty.Register(
            "To", typeof(double), typeof(PlotBandAnnotationBase), new PropertyMetadata(0.0));

        /// <summary>
        /// The fill of the band.
        /// </summary>
        public static readonly DependencyProperty FillProperty = DependencyProperty.Register(
            "Fill", typeof(Brush), typeof(PlotBandAnnotationBase), new PropertyMetadata(null));

        /// <summary>
        /// Gets or sets the value where the band starts.
        /// </summary>
        public double From
        {
            get { return (double)GetValue(FromProperty); }
            set { SetValue(FromProperty, value); }
        }

        /// <summary>
        /// Gets or sets the value where the band ends.
        /// </summary>
        public double To
        {
            get { return (double)GetValue(ToProperty); }
            set { SetValue(ToProperty, value); }
        }

        /// <summary>
        /// Gets or sets the fill of the band.
        /// </summary>
        public Brush Fill
        {
            get { return (Brush)GetValue(FillProperty); }
            set { SetValue(FillProperty, value); }
        }
    }

    /// <summary>
    /// A band of the polar axis, between two values, around the chart.
    /// </summary>
    public class PolarAxisPlotBandAnnotation : PlotBandAnnotationBase
    {
    }

    /// <summary>
    /// A band of a cartesian axis, between two values, across the plot area.
    /// </summary>
    public class CartesianPlotBandAnnotation : PlotBandAnnotationBase
    {
        /// <summary>
        /// The axis whose values the band spans.
        /// </summary>
        public static readonly DependencyProperty AxisProperty = DependencyProperty.Register(
            "Axis", typeof(CartesianAxis), typeof(CartesianPlotBandAnnotation), new PropertyMetadata(null));

        /// <summary>
        /// Gets or sets the axis whose values the band spans.
        /// </summary>
        public CartesianAxis Axis
        {
            get { return (CartesianAxis)GetValue(AxisProperty); }
            set { SetValue(AxisProperty, value); }
        }
    }
}
