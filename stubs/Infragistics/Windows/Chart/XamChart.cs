// Stand-in for the Infragistics WPF 12.1 XamChart, written from the way BoardToolbox calls it. It
// holds the series, axes, caption, legend and scene that are set, and raises ChartRendering and
// ChartRendered around each refresh. No chart is drawn. Positions and hit tests use a plain
// category layout: the plot is the chart's area less the grid area's margin, the horizontal axis
// runs from 0 to the number of points plus one with point i (from 0) at i + 1, and a vertical axis
// runs over the values of the series bound to it, 0 included.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Media3D;

namespace Infragistics.Windows.Chart
{
    /// <summary>
    /// A chart of series of data points.
    /// </summary>
    public class XamChart : Control
    {
        /// <summary>Identifies the <see cref="View3D"/> dependency property.</summary>
        public static readonly DependencyProperty View3DProperty = DependencyProperty.Register(
            "View3D", typeof(bool), typeof(XamChart), new FrameworkPropertyMetadata(false, OnAppearanceChanged));

        /// <summary>Identifies the <see cref="Transform3D"/> dependency property.</summary>
        public static readonly DependencyProperty Transform3DProperty = DependencyProperty.Register(
            "Transform3D", typeof(Transform3D), typeof(XamChart), new FrameworkPropertyMetadata(null, OnAppearanceChanged));

        /// <summary>Identifies the Theme dependency property: the name of the chart's colour theme.</summary>
        public static readonly DependencyProperty ThemeProperty = DependencyProperty.Register(
            "Theme", typeof(string), typeof(XamChart), new FrameworkPropertyMetadata(null, OnAppearanceChanged));

        private readonly AxisCollection m_Axes = new AxisCollection();
        private readonly SeriesCollection m_Series = new SeriesCollection();
        private readonly Caption m_Caption = new Caption();
        private readonly Legend m_Legend = new Legend();
        private readonly Scene m_Scene = new Scene();
        private bool m_RefreshEnabled = true;
        private bool m_RenderPending = true;

        /// <summary>
        /// Creates a chart with no series.
        /// </summary>
        public XamChart()
        {
            m_Series.CollectionChanged += SeriesCollectionChanged;
        }

        /// <summary>Raised before the chart renders.</summary>
        public event EventHandler<ChartRenderingEventArgs> ChartRendering;

        /// <summary>Raised after the chart rendered.</summary>
        public event EventHandler<ChartRenderedEventArgs> ChartRendered;

        /// <summary>Whether the chart is shown in 3D.</summary>
        public bool View3D
        {
            get { return (bool)GetValue(View3DProperty); }
            set { SetValue(View3DProperty, value); }
        }

        /// <summary>The transform of the 3D view.</summary>
        public Transform3D Transform3D
        {
            get { return (Transform3D)GetValue(Transform3DProperty); }
            set { SetValue(Transform3DProperty, value); }
        }

        /// <summary>The axes.</summary>
        public AxisCollection Axes
        {
            get { return m_Axes; }
        }

        /// <summary>The series.</summary>
        public SeriesCollection Series
        {
            get { return m_Series; }
        }

        /// <summary>The caption.</summary>
        public Caption Caption
        {
            get { return m_Caption; }
        }

        /// <summary>The legend.</summary>
        public Legend Legend
        {
            get { return m_Legend; }
        }

        /// <summary>The scene, which holds the grid area.</summary>
        public Scene Scene
        {
            get { return m_Scene; }
        }

        /// <summary>
        /// Whether the chart renders on changes. While false, refreshes wait; setting it back to true
        /// renders once if one was asked for.
        /// </summary>
        public bool RefreshEnabled
        {
            get
            {
                return m_RefreshEnabled;
            }

            set
            {
                m_RefreshEnabled = value;

                if (value && m_RenderPending)
                {
                    Render();
                }
            }
        }

        /// <summary>
        /// Renders the chart again, or once RefreshEnabled is true.
        /// </summary>
        public void Refresh()
        {
            m_RenderPending = true;

            if (m_RefreshEnabled)
            {
                Render();
            }
        }

        /// <summary>
        /// The range of an axis and the distance between its ticks. The horizontal axes run from 0
        /// to the largest number of points plus one; the vertical ones over the values of their
        /// series, 0 included. An axis Unit above 0 is used as the distance.
        /// </summary>
        public void GetAxisRange(AxisType axisType, out double minimum, out double maximum, out double unit)
        {
            var axis = m_Axes.FirstOrDefault(x => x.AxisType == axisType);
            var setUnit = axis != null && axis.Unit > 0 ? axis.Unit : 0;

            if (IsHorizontal(axisType))
            {
                minimum = 0;
                maximum = (m_Series.Count == 0 ? 0 : m_Series.Max(x => x.DataPoints.Count)) + 1;
                unit = setUnit > 0 ? setUnit : 1;
                return;
            }

            var values = m_Series.Where(x => GetVerticalAxisType(x) == axisType)
                .SelectMany(x => x.DataPoints)
                .Where(x => !x.NullValue && !double.IsNaN(x.Value) && !double.IsInfinity(x.Value))
                .Select(x => x.Value)
                .ToList();

            minimum = Math.Min(0, values.Count == 0 ? 0 : values.Min());
            maximum = Math.Max(0, values.Count == 0 ? 0 : values.Max());

            if (maximum <= minimum)
            {
                maximum = minimum + 1;
            }

            unit = setUnit > 0 ? setUnit : NiceUnit((maximum - minimum) / 10);
        }

        /// <summary>
        /// The position, in pixels from the chart's top-left corner, of <paramref name="value"/> on
        /// an axis: an x for the horizontal axes, a y for the vertical ones.
        /// </summary>
        public double GetPosition(AxisType axisType, double value)
        {
            double minimum, maximum, unit;
            GetAxisRange(axisType, out minimum, out maximum, out unit);

            var plot = GetPlotArea();
            var fraction = (value - minimum) / (maximum - minimum);

            return IsHorizontal(axisType) ? plot.Left + fraction * plot.Width : plot.Bottom - fraction * plot.Height;
        }

        /// <summary>
        /// The data point under the mouse: at the horizontal tick nearest to it, the point, among the
        /// series, whose value lies nearest to it vertically. SelectedObject is null when the mouse
        /// is outside the plot or no point is there.
        /// </summary>
        public HitTestArgs HitTest(MouseEventArgs e)
        {
            var position = e.GetPosition(this);
            var plot = GetPlotArea();

            if (m_Series.Count == 0 || plot.Width <= 0 || plot.Height <= 0 || !plot.Contains(position))
            {
                return new HitTestArgs(null);
            }

            double minimum, maximum, unit;
            GetAxisRange(AxisType.PrimaryX, out minimum, out maximum, out unit);

            var index = (int)Math.Round(minimum + (position.X - plot.Left) / plot.Width * (maximum - minimum)) - 1;
            DataPoint nearest = null;
            var nearestDistance = double.PositiveInfinity;

            foreach (var series in m_Series)
            {
                if (index < 0 || index >= series.DataPoints.Count || series.DataPoints[index].NullValue)
                {
                    continue;
                }

                var point = series.DataPoints[index];
                var distance = Math.Abs(GetPosition(GetVerticalAxisType(series), point.Value) - position.Y);

                if (distance < nearestDistance)
                {
                    nearest = point;
                    nearestDistance = distance;
                }
            }

            return new HitTestArgs(nearest);
        }

        /// <summary>
        /// Renders when a change asked for it while refreshing was off or before the chart was laid out.
        /// </summary>
        protected override Size ArrangeOverride(Size arrangeBounds)
        {
            var size = base.ArrangeOverride(arrangeBounds);

            if (m_RenderPending && m_RefreshEnabled)
            {
                Render();
            }

            return size;
        }

        private static void OnAppearanceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((XamChart)d).AskForRender();
        }

        private void SeriesCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            AskForRender();
        }

        private void AskForRender()
        {
            m_RenderPending = true;
            InvalidateArrange();
        }

        private void Render()
        {
            m_RenderPending = false;

            if (ChartRendering != null)
            {
                ChartRendering(this, new ChartRenderingEventArgs());
            }

            if (ChartRendered != null)
            {
                ChartRendered(this, new ChartRenderedEventArgs());
            }
        }

        private static bool IsHorizontal(AxisType axisType)
        {
            return axisType == AxisType.PrimaryX || axisType == AxisType.SecondaryX;
        }

        /// <summary>
        /// The vertical axis of a series: the axis its AxisY names, the primary one when it names none.
        /// </summary>
        private AxisType GetVerticalAxisType(Series series)
        {
            var axis = string.IsNullOrEmpty(series.AxisY) ? null : m_Axes.FirstOrDefault(x => x.Name == series.AxisY);

            return axis != null && axis.AxisType == AxisType.SecondaryY ? AxisType.SecondaryY : AxisType.PrimaryY;
        }

        /// <summary>
        /// The chart's area less the grid area's margin, in pixels or in percent of the chart's size.
        /// </summary>
        private Rect GetPlotArea()
        {
            var margin = m_Scene.GridArea.Margin;
            var width = ActualWidth;
            var height = ActualHeight;

            if ((MarginType)m_Scene.GridArea.GetValue(GridArea.MarginTypeProperty) == MarginType.ScreenPercentage)
            {
                margin = new Thickness(margin.Left * width / 100, margin.Top * height / 100, margin.Right * width / 100, margin.Bottom * height / 100);
            }

            return new Rect(
                margin.Left,
                margin.Top,
                Math.Max(0, width - margin.Left - margin.Right),
                Math.Max(0, height - margin.Top - margin.Bottom));
        }

        /// <summary>
        /// The nearest of 1, 2 and 5 times a power of ten at or above <paramref name="rough"/>.
        /// </summary>
        private static double NiceUnit(double rough)
        {
            if (rough <= 0 || double.IsNaN(rough) || double.IsInfinity(rough))
            {
                return 1;
            }

            var power = Math.Pow(10, Math.Floor(Math.Log10(rough)));
            var step = rough / power;

            return (step <= 1 ? 1 : step <= 2 ? 2 : step <= 5 ? 5 : 10) * power;
        }
    }
}
