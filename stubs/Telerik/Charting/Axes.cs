// Stand-in for Telerik UI for WPF: the axes of the classic chart. They hold their settings;
// nothing is drawn.
using System.Windows;
using System.Windows.Controls;

namespace Telerik.Windows.Controls.Charting
{
    /// <summary>
    /// What both axes of a classic chart show.
    /// </summary>
    public abstract class AxisBase : Control
    {
        /// <summary>
        /// Whether the axis labels are shown.
        /// </summary>
        public static readonly DependencyProperty AxisLabelsVisibilityProperty = DependencyProperty.Register(
            "AxisLabelsVisibility", typeof(Visibility), typeof(AxisBase), new PropertyMetadata(Visibility.Visible));

        /// <summary>
        /// Whether the major grid lines are shown.
        /// </summary>
        public static readonly DependencyProperty MajorGridLinesVisibilityProperty = DependencyProperty.Register(
            "MajorGridLinesVisibility", typeof(Visibility), typeof(AxisBase), new PropertyMetadata(Visibility.Visible));

        /// <summary>
        /// Whether the major ticks are shown.
        /// </summary>
        public static readonly DependencyProperty MajorTicksVisibilityProperty = DependencyProperty.Register(
            "MajorTicksVisibility", typeof(Visibility), typeof(AxisBase), new PropertyMetadata(Visibility.Visible));

        /// <summary>
        /// Whether the strip lines between grid lines are shown.
        /// </summary>
        public static readonly DependencyProperty StripLinesVisibilityProperty = DependencyProperty.Register(
            "StripLinesVisibility", typeof(Visibility), typeof(AxisBase), new PropertyMetadata(Visibility.Visible));

        /// <summary>
        /// Gets or sets whether the axis labels are shown.
        /// </summary>
        public Visibility AxisLabelsVisibility
        {
            get { return (Visibility)GetValue(AxisLabelsVisibilityProperty); }
            set { SetValue(AxisLabelsVisibilityProperty, value); }
        }

        /// <summary>
        /// Gets or sets whether the major grid lines are shown.
        /// </summary>
        public Visibility MajorGridLinesVisibility
        {
            get { return (Visibility)GetValue(MajorGridLinesVisibilityProperty); }
            set { SetValue(MajorGridLinesVisibilityProperty, value); }
        }

        /// <summary>
        /// Gets or sets whether the major ticks are shown.
        /// </summary>
        public Visibility MajorTicksVisibility
        {
            get { return (Visibility)GetValue(MajorTicksVisibilityProperty); }
            set { SetValue(MajorTicksVisibilityProperty, value); }
        }

        /// <summary>
        /// Gets or sets whether the strip lines between grid lines are shown.
        /// </summary>
        public Visibility StripLinesVisibility
        {
            get { return (Visibility)GetValue(StripLinesVisibilityProperty); }
            set { SetValue(StripLinesVisibilityProperty, value); }
        }
    }

    /// <summary>
    /// The horizontal axis of a classic chart.
    /// </summary>
    public class AxisX : AxisBase
    {
    }

    /// <summary>
    /// The vertical (value) axis of a classic chart: its range, step and label format.
    /// </summary>
    public class AxisY : AxisBase
    {
        /// <summary>
        /// Whether the range follows the data.
        /// </summary>
        public static readonly DependencyProperty AutoRangeProperty = DependencyProperty.Register(
            "AutoRange", typeof(bool), typeof(AxisY), new PropertyMetadata(true));

        /// <summary>
        /// The lowest value of a fixed range.
        /// </summary>
        public static readonly DependencyProperty MinValueProperty = DependencyProperty.Register(
            "MinValue", typeof(double), typeof(AxisY), new PropertyMetadata(0.0));

        /// <summary>
        /// The highest value of a fixed range.
        /// </summary>
        public static readonly DependencyProperty MaxValueProperty = DependencyProperty.Register(
            "MaxValue", typeof(double), typeof(AxisY), new PropertyMetadata(0.0));

        /// <summary>
        /// The distance between labels of a fixed range.
        /// </summary>
        public static readonly DependencyProperty StepProperty = DependencyProperty.Register(
            "Step", typeof(double), typeof(AxisY), new PropertyMetadata(0.0));

        /// <summary>
        /// The format of the labels, as for double.ToString.
        /// </summary>
        public static readonly DependencyProperty DefaultLabelFormatProperty = DependencyProperty.Register(
            "DefaultLabelFormat", typeof(string), typeof(AxisY), new PropertyMetadata(null));

        /// <summary>
        /// Gets or sets whether the range follows the data.
        /// </summary>
        public bool AutoRange
        {
            get { return (bool)GetValue(AutoRangeProperty); }
            set { SetValue(AutoRangeProperty, value); }
        }

        /// <summary>
        /// Gets or sets the lowest value of a fixed range.
        /// </summary>
        public double MinValue
        {
            get { return (double)GetValue(MinValueProperty); }
            set { SetValue(MinValueProperty, value); }
        }

        /// <summary>
        /// Gets or sets the highest value of a fixed range.
        /// </summary>
        public double MaxValue
        {
            get { return (double)GetValue(MaxValueProperty); }
            set { SetValue(MaxValueProperty, value); }
        }

        /// <summary>
        /// Gets or sets the distance between labels of a fixed range.
        /// </summary>
        public double Step
        {
            get { return (double)GetValue(StepProperty); }
            set { SetValue(StepProperty, value); }
        }

        /// <summary>
        /// Gets or sets the format of the labels.
        /// </summary>
        public string DefaultLabelFormat
        {
            get { return (string)GetValue(DefaultLabelFormatProperty); }
            set { SetValue(DefaultLabelFormatProperty, value); }
        }
    }
}
