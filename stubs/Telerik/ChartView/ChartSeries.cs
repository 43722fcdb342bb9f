// Stand-in for Telerik UI for WPF (ChartView): the base of the series. A series turns the items
// it is bound to into data points; nothing is drawn.
using System.Collections;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using Telerik.Charting;

namespace Telerik.Windows.Controls.ChartView
{
    /// <summary>
    /// An element shown by a chart.
    /// </summary>
    public abstract class ChartElementPresenter : Control
    {
        /// <summary>
        /// The chart that shows the element, or null.
        /// </summary>
        public RadChartBase Chart { get; internal set; }
    }

    /// <summary>
    /// A series of a chart: one data point per item of <see cref="ItemsSource"/>. The points are
    /// made again whenever the items, their collection or a value binding change.
    /// </summary>
    public abstract class ChartSeries : ChartElementPresenter
    {
        /// <summary>
        /// The items the series shows.
        /// </summary>
        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register(
            "ItemsSource", typeof(IEnumerable), typeof(ChartSeries), new PropertyMetadata(null, OnItemsSourceChanged));

        private readonly ChartNode _model = new ChartNode();
        private readonly Collection<ChartSeriesLabelDefinition> _labelDefinitions = new Collection<ChartSeriesLabelDefinition>();

        /// <summary>
        /// Creates a series with no items.
        /// </summary>
        protected ChartSeries()
        {
            _model.Presenter = this;
        }

        /// <summary>
        /// Gets or sets the items the series shows.
        /// </summary>
        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        /// <summary>
        /// How the labels of the points are shown.
        /// </summary>
        public Collection<ChartSeriesLabelDefinition> LabelDefinitions
        {
            get { return _labelDefinitions; }
        }

        /// <summary>
        /// The data points of the series, in item order.
        /// </summary>
        internal abstract IList Points { get; }

        /// <summary>
        /// Makes the data points again from the items. Called when a value binding changes.
        /// </summary>
        protected static void OnBindingChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((ChartSeries)d).RefreshDataPoints();
        }

        /// <summary>
        /// Makes the point of one item, tied to it with <see cref="Attach{T}"/>.
        /// </summary>
        protected abstract DataPoint CreateDataPoint(object item);

        /// <summary>
        /// Ties a new point to its item and to this series.
        /// </summary>
        internal T Attach<T>(T point, object item) where T : DataPoint
        {
            point.DataItem = item;
            point.Parent = _model;
            point.Presenter = this;
            return point;
        }

        /// <summary>
        /// Reports a change of a point's selection to the chart.
        /// </summary>
        internal void OnDataPointSelectionChanged(DataPoint point)
        {
            if (Chart != null)
            {
                Chart.OnDataPointSelectionChanged(point);
            }
        }

        private void RefreshDataPoints()
        {
            Points.Clear();
            var items = ItemsSource;
            if (items != null)
            {
                foreach (var item in items)
                {
                    Points.Add(CreateDataPoint(item));
                }
            }

            if (Chart != null)
            {
                Chart.RefreshLegendItems();
            }
        }

        private void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            RefreshDataPoints();
        }

        private static void OnItemsSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var series = (ChartSeries)d;
            var oldItems = e.OldValue as INotifyCollectionChanged;
            if (oldItems != null)
            {
                oldItems.CollectionChanged -= series.OnItemsChanged;
            }

            var newItems = e.NewValue as INotifyCollectionChanged;
            if (newItems != null)
            {
                newItems.CollectionChanged += series.OnItemsChanged;
            }

            series.RefreshDataPoints();
        }
    }

    /// <summary>
    /// A series whose points are shown with a template.
    /// </summary>
    public abstract class PointTemplateSeries : ChartSeries
    {
        /// <summary>
        /// Chooses the template of each point; the point is the item passed to it.
        /// </summary>
        public static readonly DependencyProperty PointTemplateSelectorProperty = DependencyProperty.Register(
            "PointTemplateSelector", typeof(DataTemplateSelector), typeof(PointTemplateSeries), new PropertyMetadata(null));

        /// <summary>
        /// Gets or sets what chooses the template of each point.
        /// </summary>
        public DataTemplateSelector PointTemplateSelector
        {
            get { return (DataTemplateSelector)GetValue(PointTemplateSelectorProperty); }
            set { SetValue(PointTemplateSelectorProperty, value); }
        }
    }

    /// <summary>
    /// A series of a cartesian (horizontal and vertical axes) chart.
    /// </summary>
    public abstract class CartesianSeries : PointTemplateSeries
    {
    }

    /// <summary>
    /// How the labels of a series' points are shown.
    /// </summary>
    public class ChartSeriesLabelDefinition
    {
        /// <summary>
        /// Gets or sets the template of a label; its data context is the point.
        /// </summary>
        public DataTemplate Template { get; set; }
    }
}
