// Stand-in for Telerik UI for WPF (ChartView): the base of the charts. It keeps its series (also
// those made by its series provider), behaviours, annotations, zoom and titled legend items, and
// reports point selection to its behaviours; nothing is drawn.
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using Telerik.Charting;
using Telerik.Windows.Controls.Legend;

namespace Telerik.Windows.Controls.ChartView
{
    /// <summary>
    /// A chart of series.
    /// </summary>
    public abstract class RadChartBase : Control
    {
        /// <summary>
        /// Makes series from view models; its series are added to the chart's own.
        /// </summary>
        public static readonly DependencyProperty SeriesProviderProperty = DependencyProperty.Register(
            "SeriesProvider", typeof(ChartSeriesProvider), typeof(RadChartBase), new PropertyMetadata(null, OnSeriesProviderChanged));

        /// <summary>
        /// The zoom factor of each direction; (1, 1) shows the whole chart.
        /// </summary>
        public static readonly DependencyProperty ZoomProperty = DependencyProperty.Register(
            "Zoom", typeof(Size), typeof(RadChartBase), new PropertyMetadata(new Size(1, 1)));

        private readonly Collection<ChartBehavior> _behaviors = new Collection<ChartBehavior>();
        private readonly ObservableCollection<ChartAnnotation> _annotations = new ObservableCollection<ChartAnnotation>();
        private readonly LegendItemCollection _legendItems = new LegendItemCollection();
        private readonly List<ChartSeries> _providedSeries = new List<ChartSeries>();
        private readonly List<object> _logicalChildren = new List<object>();

        /// <summary>
        /// Gets or sets what makes series from view models.
        /// </summary>
        public ChartSeriesProvider SeriesProvider
        {
            get { return (ChartSeriesProvider)GetValue(SeriesProviderProperty); }
            set { SetValue(SeriesProviderProperty, value); }
        }

        /// <summary>
        /// Gets or sets the zoom factor of each direction.
        /// </summary>
        public Size Zoom
        {
            get { return (Size)GetValue(ZoomProperty); }
            set { SetValue(ZoomProperty, value); }
        }

        /// <summary>
        /// The behaviours (selection, ...) of the chart.
        /// </summary>
        public Collection<ChartBehavior> Behaviors
        {
            get { return _behaviors; }
        }

        /// <summary>
        /// The annotations (plot bands, ...) shown over the chart.
        /// </summary>
        public ObservableCollection<ChartAnnotation> Annotations
        {
            get { return _annotations; }
        }

        /// <summary>
        /// One legend item per series, or per slice for pie series; kept up to date with the
        /// series and their points.
        /// </summary>
        public LegendItemCollection LegendItems
        {
            get { return _legendItems; }
        }

        /// <summary>
        /// The series of the chart.
        /// </summary>
        internal abstract IList SeriesItems { get; }

        /// <summary>
        /// The chart's series and annotations are its logical children, so they inherit its data
        /// context.
        /// </summary>
        protected override IEnumerator LogicalChildren
        {
            get { return _logicalChildren.GetEnumerator(); }
        }

        /// <summary>
        /// Wires the chart's series collection and its annotations: they become logical children,
        /// and each series knows its chart and gets legend items.
        /// </summary>
        internal void TrackChildren(INotifyCollectionChanged series)
        {
            series.CollectionChanged += OnSeriesCollectionChanged;
            _annotations.CollectionChanged += OnAnnotationsChanged;
        }

        /// <summary>
        /// Ties a new axis of the chart to it, and releases the old one unless another chart took
        /// it meanwhile. The change callback of the charts' axis properties.
        /// </summary>
        internal static void OnAxisChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var oldAxis = e.OldValue as Axis;
            if (oldAxis != null && oldAxis.Chart == d)
            {
                oldAxis.Chart = null;
            }

            var newAxis = e.NewValue as Axis;
            if (newAxis != null)
            {
                newAxis.Chart = (RadChartBase)d;
            }
        }

        /// <summary>
        /// Tells the selection behaviours that a point was selected or unselected.
        /// </summary>
        internal void OnDataPointSelectionChanged(DataPoint point)
        {
            foreach (var behavior in _behaviors)
            {
                var selection = behavior as ChartSelectionBehavior;
                if (selection != null)
                {
                    selection.OnDataPointSelectionChanged(point);
                }
            }
        }

        /// <summary>
        /// Makes the legend items again: one per series, titled with the Title of the series' data
        /// context, or one per slice of a pie series, titled with the Category of the slice's item.
        /// </summary>
        internal void RefreshLegendItems()
        {
            _legendItems.Clear();
            foreach (ChartSeries series in SeriesItems)
            {
                if (series is PieSeries)
                {
                    foreach (DataPoint point in series.Points)
                    {
                        _legendItems.Add(new LegendItem(point) { Title = ReadText(point.DataItem, "Category") });
                    }
                }
                else
                {
                    _legendItems.Add(new LegendItem(series) { Title = ReadText(series.DataContext, "Title") });
                }
            }
        }

        /// <summary>
        /// The text of the named property of an object, read as a series reads its items, or
        /// null when it has none.
        /// </summary>
        private static string ReadText(object source, string name)
        {
            var value = new PropertyNameDataPointBinding(name).GetValue(source);
            return value == null ? null : value.ToString();
        }

        private void OnSeriesCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
            {
                foreach (ChartSeries series in e.OldItems)
                {
                    series.Chart = null;
                    RemoveChild(series);
                }
            }

            if (e.NewItems != null)
            {
                foreach (ChartSeries series in e.NewItems)
                {
                    series.Chart = this;
                    AddChild(series);
                }
            }

            RefreshLegendItems();
        }

        private void OnAnnotationsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
            {
                foreach (ChartAnnotation annotation in e.OldItems)
                {
                    RemoveChild(annotation);
                }
            }

            if (e.NewItems != null)
            {
                foreach (ChartAnnotation annotation in e.NewItems)
                {
                    AddChild(annotation);
                }
            }
        }

        private void AddChild(object child)
        {
            _logicalChildren.Add(child);
            AddLogicalChild(child);
        }

        private void RemoveChild(object child)
        {
            _logicalChildren.Remove(child);
            RemoveLogicalChild(child);
        }

        private void OnProvidedSeriesChanged(object sender, System.EventArgs e)
        {
            RefreshProvidedSeries();
        }

        /// <summary>
        /// Replaces the series made by the provider with a new set.
        /// </summary>
        private void RefreshProvidedSeries()
        {
            foreach (var series in _providedSeries)
            {
                SeriesItems.Remove(series);
            }

            _providedSeries.Clear();
            var provider = SeriesProvider;
            if (provider == null)
            {
                return;
            }

            foreach (var series in provider.CreateSeries())
            {
                SeriesItems.Add(series);
                _providedSeries.Add(series);
            }
        }

        private static void OnSeriesProviderChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var chart = (RadChartBase)d;
            var oldProvider = e.OldValue as ChartSeriesProvider;
            if (oldProvider != null)
            {
                oldProvider.SeriesChanged -= chart.OnProvidedSeriesChanged;
            }

            var newProvider = e.NewValue as ChartSeriesProvider;
            if (newProvider != null)
            {
                newProvider.SeriesChanged += chart.OnProvidedSeriesChanged;
            }

            chart.RefreshProvidedSeries();
        }
    }

    /// <summary>
    /// A collection of the series of one chart.
    /// </summary>
    public class ChartSeriesCollection<T> : ObservableCollection<T> where T : ChartSeries
    {
    }
}
