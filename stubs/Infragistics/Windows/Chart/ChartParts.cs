// Stand-in for the Infragistics WPF 12.1 chart parts that BoardToolbox sets or binds (axes, caption,
// legend, scene and grid area, markers, chart parameters and animations), written from its calls.
// They hold what is set; none of them draws anything.
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;

namespace Infragistics.Windows.Chart
{
    /// <summary>
    /// An axis of a chart, found by series through its name.
    /// </summary>
    [RuntimeNameProperty("Name")]
    public class Axis
    {
        /// <summary>The name series use in AxisX or AxisY.</summary>
        public string Name { get; set; }

        /// <summary>Which axis this is.</summary>
        public AxisType AxisType { get; set; }

        /// <summary>The distance between ticks; 0 lets the chart choose.</summary>
        public double Unit { get; set; }
    }

    /// <summary>
    /// The axes of a chart.
    /// </summary>
    public class AxisCollection : ObservableCollection<Axis>
    {
    }

    /// <summary>
    /// The caption (title) of a chart.
    /// </summary>
    public class Caption : Control
    {
        /// <summary>Identifies the Text dependency property.</summary>
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register(
            "Text", typeof(string), typeof(Caption));
    }

    /// <summary>
    /// The legend of a chart.
    /// </summary>
    public class Legend : Control
    {
        /// <summary>Identifies the <see cref="Visible"/> dependency property.</summary>
        public static readonly DependencyProperty VisibleProperty = DependencyProperty.Register(
            "Visible", typeof(bool), typeof(Legend), new FrameworkPropertyMetadata(true));

        /// <summary>Identifies the MarginType dependency property: the unit of the legend's Margin.</summary>
        public static readonly DependencyProperty MarginTypeProperty = DependencyProperty.Register(
            "MarginType", typeof(MarginType), typeof(Legend));

        /// <summary>Whether the legend is shown.</summary>
        public bool Visible
        {
            get { return (bool)GetValue(VisibleProperty); }
            set { SetValue(VisibleProperty, value); }
        }

        /// <summary>
        /// The pane that draws the legend items. The product reaches it by reflection to have the
        /// items drawn; this chart draws no legend, so there is no pane.
        /// </summary>
        private object LegendPane
        {
            get { return null; }
        }
    }

    /// <summary>
    /// The area of a chart that holds the plot.
    /// </summary>
    public class Scene : Control
    {
        private readonly GridArea m_GridArea = new GridArea();

        /// <summary>The plot area.</summary>
        public GridArea GridArea
        {
            get { return m_GridArea; }
        }
    }

    /// <summary>
    /// The plot area of a chart. Its Margin, in the unit MarginType gives, places it in the chart.
    /// </summary>
    public class GridArea : Control
    {
        /// <summary>Identifies the MarginType dependency property: the unit of the grid area's Margin.</summary>
        public static readonly DependencyProperty MarginTypeProperty = DependencyProperty.Register(
            "MarginType", typeof(MarginType), typeof(GridArea));
    }

    /// <summary>
    /// The marks and value labels drawn on the data points of a series.
    /// </summary>
    public class Marker : Control
    {
        /// <summary>Identifies the <see cref="Fill"/> dependency property.</summary>
        public static readonly DependencyProperty FillProperty = DependencyProperty.Register(
            "Fill", typeof(Brush), typeof(Marker));

        /// <summary>The fill of the marks.</summary>
        public Brush Fill
        {
            get { return (Brush)GetValue(FillProperty); }
            set { SetValue(FillProperty, value); }
        }

        /// <summary>The format of the value labels.</summary>
        public string Format { get; set; }

        /// <summary>The distance of the value label from the point.</summary>
        public double LabelDistance { get; set; }

        /// <summary>The shape of the marks.</summary>
        public MarkerType Type { get; set; }
    }

    /// <summary>
    /// An animation used by a chart parameter.
    /// </summary>
    public class Animation
    {
        /// <summary>When the animation starts.</summary>
        public TimeSpan BeginTime { get; set; }

        /// <summary>How long it runs.</summary>
        public Duration Duration { get; set; }

        /// <summary>The part of the duration spent accelerating.</summary>
        public double AccelerationRatio { get; set; }

        /// <summary>The part of the duration spent decelerating.</summary>
        public double DecelerationRatio { get; set; }
    }

    /// <summary>
    /// A setting of one data point.
    /// </summary>
    public class ChartParameter
    {
        /// <summary>What the parameter sets.</summary>
        public ChartParameterType Type { get; set; }

        /// <summary>The value it sets, such as an <see cref="Animation"/>.</summary>
        public object Value { get; set; }
    }

    /// <summary>
    /// The chart parameters of a data point.
    /// </summary>
    public class ChartParameterCollection : ObservableCollection<ChartParameter>
    {
    }

    /// <summary>
    /// The data context of a legend item.
    /// </summary>
    public class LegendItemTemplate
    {
        /// <summary>The text of the item.</summary>
        public string Text { get; set; }

        /// <summary>The fill of the item's mark.</summary>
        public Brush Fill { get; set; }
    }

    /// <summary>
    /// What <see cref="XamChart.HitTest"/> found.
    /// </summary>
    public class HitTestArgs
    {
        private readonly object m_SelectedObject;

        internal HitTestArgs(object selectedObject)
        {
            m_SelectedObject = selectedObject;
        }

        /// <summary>The data point under the mouse, or null.</summary>
        public object SelectedObject
        {
            get { return m_SelectedObject; }
        }
    }

    /// <summary>
    /// Raised before a chart renders.
    /// </summary>
    public class ChartRenderingEventArgs : EventArgs
    {
    }

    /// <summary>
    /// Raised after a chart rendered.
    /// </summary>
    public class ChartRenderedEventArgs : EventArgs
    {
    }
}
