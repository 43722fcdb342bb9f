using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

using Telerik.Charting;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.ChartView;

namespace BoardToolbox.Controls
{
    /// <summary>
    /// The inner chart of a chart control for the series drawn on two axes (bars, lines, areas,
    /// ranges, waterfalls). Its axes come from an <see cref="AxesLoader"/>, which follows the axis
    /// settings of the parent chart; alerts are drawn as bands behind the series, and the user can
    /// zoom and pan, which opens the parent's toolbar so the zoom can be reset.
    /// </summary>
    public class BoardCartesianChart : NewBoardBaseInnerChart
    {
        /// <summary>
        /// Characters of the group order that prefix a category label while the layout is grouped.
        /// </summary>
        private const int GroupOrderLength = 8;

        private readonly RadCartesianChart m_Chart;
        private readonly List<DataTemplate> m_LabelTemplates;
        private AxesLoader m_AxesLoader;
        private bool m_ExpanderIsExpandedByZoom;

        /// <summary>
        /// Creates the chart with its axis kinds, label templates and pan-and-zoom behaviour.
        /// </summary>
        public BoardCartesianChart()
        {
            m_Chart = new RadCartesianChart { Grid = new CartesianChartGrid() };

            // The axis loader looks the axes up by the name of their kind.
            m_Chart.Resources.Add(BoardAxisType.CategoricalAxis.ToString(), new CategoricalAxis());
            m_Chart.Resources.Add(BoardAxisType.PrimaryLinearAxis.ToString(), new LinearAxis());
            m_Chart.Resources.Add(BoardAxisType.PrimaryLinearAxisAutoranged.ToString(), new LinearAxis());
            m_Chart.Resources.Add(BoardAxisType.PrimaryLogarithmicAxis.ToString(), new LogarithmicAxis());
            m_Chart.Resources.Add(BoardAxisType.PrimaryLogarithmicAxisAutoranged.ToString(), new LogarithmicAxis());
            m_Chart.Resources.Add(BoardAxisType.SecondaryLinearAxis.ToString(), new LinearAxis());
            m_Chart.Resources.Add(BoardAxisType.SecondaryLinearAxisAutoranged.ToString(), new LinearAxis());
            m_Chart.Resources.Add(BoardAxisType.SecondaryLogarithmicAxis.ToString(), new LogarithmicAxis());
            m_Chart.Resources.Add(BoardAxisType.SecondaryLogarithmicAxisAutoranged.ToString(), new LogarithmicAxis());

            // Primary X, primary Y and secondary Y, in the order the axis loader expects.
            m_LabelTemplates = new List<DataTemplate> { CreateLabelTemplate(true), CreateLabelTemplate(false), CreateLabelTemplate(false) };

            m_Chart.Behaviors.Add(new ChartPanAndZoomBehavior { ZoomMode = ChartPanZoomMode.Both, PanMode = ChartPanZoomMode.Both });
            DependencyPropertyDescriptor.FromProperty(RadChartBase.ZoomProperty, typeof(RadChartBase)).AddValueChanged(m_Chart, Chart_ZoomChanged);

            Content = m_Chart;
        }

        /// <summary>
        /// Gives the chart's axes, following the axis settings of the parent chart.
        /// </summary>
        public AxesLoader AxesLoader
        {
            get { return m_AxesLoader; }
        }

        /// <summary>
        /// Whether the parent's toolbar is open because the user zoomed into the chart.
        /// </summary>
        public bool ExpanderIsExpandedByZoom
        {
            get { return m_ExpanderIsExpandedByZoom; }
            private set
            {
                m_ExpanderIsExpandedByZoom = value;
                NotifyPropertyChanged("ExpanderIsExpandedByZoom");
            }
        }

        /// <summary>
        /// The cartesian chart shown.
        /// </summary>
        public override RadChartBase SpecificChart
        {
            get { return m_Chart; }
        }

        /// <summary>
        /// The series of the chart.
        /// </summary>
        public override List<ChartSeries> Series
        {
            get { return m_Chart.Series.Select(item => (ChartSeries)item).ToList(); }
        }

        /// <summary>
        /// Takes the axes from the axis loader once the chart has its parent.
        /// </summary>
        public override void NewParentCreated()
        {
            // The secondary axis is shared by the loaders: a new parent starts from a new one.
            AxesLoader.ResetSecondaryAxis();
            m_AxesLoader = new AxesLoader(this, m_LabelTemplates);
            ReloadPrimaryAxes();
        }

        /// <summary>
        /// Takes the primary axes again from the axis loader, once there is one.
        /// </summary>
        public override void UpdatePrimaryYAxis()
        {
            if (m_AxesLoader != null)
                ReloadPrimaryAxes();
        }

        /// <summary>
        /// Builds the secondary axis again from the settings and moves the series that use it
        /// onto the new one.
        /// </summary>
        public override void UpdateSecondaryYAxis()
        {
            if (m_AxesLoader == null)
                return;
            AxesLoader.ResetSecondaryAxis();
            foreach (var series in m_Chart.Series.Select(s => s.DataContext).OfType<BoardSeriesViewModel>().Where(s => s.IsOnSecondaryAxis))
            {
                m_AxesLoader.AssignSeriesToSecondaryAxis(series);
            }
        }

        private void ReloadPrimaryAxes()
        {
            m_Chart.HorizontalAxis = m_AxesLoader.GetAxis(BoardAxisLocationType.Horizontal);
            m_Chart.VerticalAxis = m_AxesLoader.GetAxis(BoardAxisLocationType.Vertical);
        }

        /// <summary>
        /// While the layout is grouped, the category labels carry the group order in front; the
        /// labels are drawn again without it.
        /// </summary>
        public override void ManageGrouping()
        {
            ResetCustomTemplates();
            var categoryAxis = (NewChartConfigurationProperties != null && NewChartConfigurationProperties.IsHorizontal)
                ? m_Chart.VerticalAxis
                : m_Chart.HorizontalAxis;
            if (categoryAxis == null)
                return;
            DataTemplate template = categoryAxis.LabelTemplate;
            categoryAxis.LabelTemplate = null;
            categoryAxis.LabelTemplate = template;
        }

        /// <summary>
        /// Draws each alert as a band across the value axis, behind the series.
        /// </summary>
        public override void ManageAlerts()
        {
            foreach (var band in m_Chart.Annotations.OfType<CartesianPlotBandAnnotation>().ToList())
            {
                m_Chart.Annotations.Remove(band);
            }
            if (Alerts == null || Alerts.Count == 0)
                return;

            bool isHorizontal = NewChartConfigurationProperties != null && NewChartConfigurationProperties.IsHorizontal;
            CartesianAxis valueAxis = isHorizontal ? m_Chart.HorizontalAxis : m_Chart.VerticalAxis;
            foreach (var alert in Alerts)
            {
                m_Chart.Annotations.Add(new CartesianPlotBandAnnotation
                {
                    Axis = valueAxis,
                    From = alert.Item2,
                    To = alert.Item3,
                    Fill = alert.Item1,
                    Opacity = 0.35,
                    ZIndex = -1000
                });
            }
        }

        /// <summary>
        /// The points of the visible series.
        /// </summary>
        public override IEnumerable<DataPoint> GetVisibleDataPoints()
        {
            return m_Chart.Series.OfType<CategoricalSeries>()
                .Where(series => series.Visibility == Visibility.Visible)
                .SelectMany(series => series.DataPoints)
                .Cast<DataPoint>()
                .ToList();
        }

        /// <summary>
        /// Lays the axes and the bands out again without rebuilding the series.
        /// </summary>
        public override void SoftForceRedraw()
        {
            CartesianAxis horizontal = m_Chart.HorizontalAxis;
            CartesianAxis vertical = m_Chart.VerticalAxis;
            m_Chart.HorizontalAxis = null;
            m_Chart.VerticalAxis = null;
            m_Chart.HorizontalAxis = horizontal;
            m_Chart.VerticalAxis = vertical;
            ManageAlerts();
        }

        /// <summary>
        /// Rebuilds the axes from the settings and draws the series again.
        /// </summary>
        public override void HardForceRedraw()
        {
            if (m_AxesLoader != null)
            {
                ReloadPrimaryAxes();
                UpdateSecondaryYAxis();
            }
            ChartSeriesProvider provider = m_Chart.SeriesProvider;
            m_Chart.SeriesProvider = null;
            m_Chart.SeriesProvider = provider;
            ManageAlerts();
        }

        /// <summary>
        /// Zooming in opens the parent's toolbar so the user can reset the zoom; back at full
        /// size the toolbar is no longer held open by the zoom.
        /// </summary>
        private void Chart_ZoomChanged(object sender, EventArgs e)
        {
            bool isZoomed = m_Chart.Zoom.Width > 1.0 || m_Chart.Zoom.Height > 1.0;
            if (isZoomed && !ExpanderIsExpandedByZoom && ParentChart != null && ParentChart.AnimatedExpander != null)
            {
                ParentChart.AnimatedExpander.PartiallyExpand();
            }
            ExpanderIsExpandedByZoom = isZoomed;
        }

        /// <summary>
        /// A label that shows the axis value; on the category axis of a grouped layout the group
        /// order in front of the category is left out.
        /// </summary>
        private DataTemplate CreateLabelTemplate(bool isCategoryAxis)
        {
            var text = new FrameworkElementFactory(typeof(TextBlock));
            var binding = new Binding();
            if (isCategoryAxis)
            {
                binding.Converter = new GroupOrderRemover(this);
            }
            text.SetBinding(TextBlock.TextProperty, binding);
            return new DataTemplate { VisualTree = text };
        }

        /// <summary>
        /// Stops following the chart's zoom.
        /// </summary>
        public override void Dispose()
        {
            DependencyPropertyDescriptor.FromProperty(RadChartBase.ZoomProperty, typeof(RadChartBase)).RemoveValueChanged(m_Chart, Chart_ZoomChanged);
            base.Dispose();
        }

        /// <summary>
        /// Leaves the group order out of a category label while the chart's layout is grouped.
        /// </summary>
        private sealed class GroupOrderRemover : IValueConverter
        {
            private readonly BoardCartesianChart m_Chart;

            public GroupOrderRemover(BoardCartesianChart chart)
            {
                m_Chart = chart;
            }

            public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                string label = value == null ? string.Empty : value.ToString();
                bool isGrouped = m_Chart.Grouping != null && m_Chart.Grouping.Count > 0;
                return isGrouped && label.Length >= GroupOrderLength ? label.Substring(GroupOrderLength) : label;
            }

            public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                throw new NotSupportedException();
            }
        }
    }
}
