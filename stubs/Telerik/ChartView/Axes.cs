// Stand-in for Telerik UI for WPF (ChartView): the chart axes. They hold their settings; the
// polar axis works out its range from the chart's data; nothing is drawn.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Telerik.Charting;

namespace Telerik.Windows.Controls.ChartView
{
    /// <summary>
    /// An axis of a chart, with its labels.
    /// </summary>
    public abstract class Axis : Control
    {
        /// <summary>
        /// The brush of the axis line, ticks and labels.
        /// </summary>
        public static readonly DependencyProperty ElementBrushProperty = DependencyProperty.Register(
            "ElementBrush", typeof(Brush), typeof(Axis), new PropertyMetadata(null));

        /// <summary>
        /// How the last label is shown.
        /// </summary>
        public static readonly DependencyProperty LastLabelVisibilityProperty = DependencyProperty.Register(
            "LastLabelVisibility", typeof(AxisLastLabelVisibility), typeof(Axis), new PropertyMetadata(AxisLastLabelVisibility.Clip));

        /// <summary>
        /// The template of each label.
        /// </summary>
        public static readonly DependencyProperty LabelTemplateProperty = DependencyProperty.Register(
            "LabelTemplate", typeof(DataTemplate), typeof(Axis), new PropertyMetadata(null));

        /// <summary>
        /// Chooses the template of each label; the label's model is the item passed to it.
        /// </summary>
        public static readonly DependencyProperty LabelTemplateSelectorProperty = DependencyProperty.Register(
            "LabelTemplateSelector", typeof(DataTemplateSelector), typeof(Axis), new PropertyMetadata(null));

        /// <summary>
        /// Every how many ticks a label is shown.
        /// </summary>
        public static readonly DependencyProperty LabelIntervalProperty = DependencyProperty.Register(
            "LabelInterval", typeof(int), typeof(Axis), new PropertyMetadata(1));

        /// <summary>
        /// Gets or sets how the last label is shown.
        /// </summary>
        public AxisLastLabelVisibility LastLabelVisibility
        {
            get { return (AxisLastLabelVisibility)GetValue(LastLabelVisibilityProperty); }
            set { SetValue(LastLabelVisibilityProperty, value); }
        }

        /// <summary>
        /// Gets or sets the template of each label.
        /// </summary>
        public DataTemplate LabelTemplate
        {
            get { return (DataTemplate)GetValue(LabelTemplateProperty); }
            set { SetValue(LabelTemplateProperty, value); }
        }

        /// <summary>
        /// Gets or sets what chooses the template of each label.
        /// </summary>
        public DataTemplateSelector LabelTemplateSelector
        {
            get { return (DataTemplateSelector)GetValue(LabelTemplateSelectorProperty); }
            set { SetValue(LabelTemplateSelectorProperty, value); }
        }

        /// <summary>
        /// Gets or sets every how many ticks a label is shown.
        /// </summary>
        public int LabelInterval
        {
            get { return (int)GetValue(LabelIntervalProperty); }
            set { SetValue(LabelIntervalProperty, value); }
        }

        /// <summary>
        /// The chart the axis belongs to, or null.
        /// </summary>
        public RadChartBase Chart { get; internal set; }
    }

    /// <summary>
    /// An axis of a cartesian chart.
    /// </summary>
    public abstract class CartesianAxis : Axis
    {
        /// <summary>
        /// Where a vertical axis stands.
        /// </summary>
        public static readonly DependencyProperty HorizontalLocationProperty = DependencyProperty.Register(
            "HorizontalLocation", typeof(AxisHorizontalLocation), typeof(CartesianAxis), new PropertyMetadata(AxisHorizontalLocation.Left));

        /// <summary>
        /// Where a horizontal axis stands.
        /// </summary>
        public static readonly DependencyProperty VerticalLocationProperty = DependencyProperty.Register(
            "VerticalLocation", typeof(AxisVerticalLocation), typeof(CartesianAxis), new PropertyMetadata(AxisVerticalLocation.Bottom));

        /// <summary>
        /// Gets or sets where a vertical axis stands.
        /// </summary>
        public AxisHorizontalLocation HorizontalLocation
        {
            get { return (AxisHorizontalLocation)GetValue(HorizontalLocationProperty); }
            set { SetValue(HorizontalLocationProperty, value); }
        }

        /// <summary>
        /// Gets or sets where a horizontal axis stands.
        /// </summary>
        public AxisVerticalLocation VerticalLocation
        {
            get { return (AxisVerticalLocation)GetValue(VerticalLocationProperty); }
            set { SetValue(VerticalLocationProperty, value); }
        }
    }

    /// <summary>
    /// The value axis of a polar chart, from the centre outwards.
    /// </summary>
    public class PolarAxis : Axis
    {
        /// <summary>
        /// The range the axis shows: from the smallest to the largest value of the chart's series,
        /// always including 0; 0 to 0 when the chart has no values.
        /// </summary>
        public ValueRange<double> ActualRange
        {
            get
            {
                double minimum = 0;
                double maximum = 0;
                var chart = Chart;
                if (chart != null)
                {
                    foreach (ChartSeries series in chart.SeriesItems)
                    {
                        foreach (var point in series.Points)
                        {
                            foreach (var value in ValuesOf(point))
                            {
                                minimum = Math.Min(minimum, value);
                                maximum = Math.Max(maximum, value);
                            }
                        }
                    }
                }

                return new ValueRange<double>(minimum, maximum);
            }
        }

        private static double[] ValuesOf(object point)
        {
            var categorical = point as CategoricalDataPoint;
            if (categorical != null)
            {
                return categorical.Value.HasValue ? new[] { categorical.Value.Value } : new double[0];
            }

            var range = point as RangeDataPoint;
            if (range != null)
            {
                return new[] { range.Low, range.High };
            }

            var pie = point as PieDataPoint;
            return pie != null ? new[] { pie.Value } : new double[0];
        }
    }

    /// <summary>
    /// The category axis around a polar chart.
    /// </summary>
    public class CategoricalRadialAxis : Axis
    {
        /// <summary>
        /// The direction the categories follow around the chart.
        /// </summary>
        public static readonly DependencyProperty SweepDirectionProperty = DependencyProperty.Register(
            "SweepDirection", typeof(SweepDirection), typeof(CategoricalRadialAxis), new PropertyMetadata(SweepDirection.Counterclockwise));

        /// <summary>
        /// Gets or sets the direction the categories follow around the chart.
        /// </summary>
        public SweepDirection SweepDirection
        {
            get { return (SweepDirection)GetValue(SweepDirectionProperty); }
            set { SetValue(SweepDirectionProperty, value); }
        }
    }

    /// <summary>
    /// A cartesian axis of categories, one tick per category.
    /// </summary>
    public class CategoricalAxis : CartesianAxis
    {
    }

    /// <summary>
    /// A cartesian axis of values on a linear scale.
    /// </summary>
    public class LinearAxis : CartesianAxis
    {
    }

    /// <summary>
    /// A cartesian axis of values on a logarithmic scale.
    /// </summary>
    public class LogarithmicAxis : CartesianAxis
    {
    }
}
