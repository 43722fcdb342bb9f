// Stand-in for Telerik UI for WPF (ChartView): series made from view models. A provider holds the
// view models; for each one a selector picks a descriptor, and the descriptor creates the series
// and binds it to the view model's values.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows;
using System.Windows.Data;

namespace Telerik.Windows.Controls.ChartView
{
    /// <summary>
    /// Creates the series of one view model (the context): a series of the type the context
    /// names at <see cref="TypePath"/>, or of <see cref="DefaultType"/>, with
    /// <see cref="Style"/>, the context as data context, and its items bound to the context's
    /// <see cref="ItemsSourcePath"/>.
    /// </summary>
    public abstract class ChartSeriesDescriptor : DependencyObject
    {
        /// <summary>
        /// The path, on the context, of the items the series shows.
        /// </summary>
        public static readonly DependencyProperty ItemsSourcePathProperty = DependencyProperty.Register(
            "ItemsSourcePath", typeof(string), typeof(ChartSeriesDescriptor), new PropertyMetadata(null));

        /// <summary>
        /// The path, on the context, of the type of series to create.
        /// </summary>
        public static readonly DependencyProperty TypePathProperty = DependencyProperty.Register(
            "TypePath", typeof(string), typeof(ChartSeriesDescriptor), new PropertyMetadata(null));

        /// <summary>
        /// The style given to each series created.
        /// </summary>
        public static readonly DependencyProperty StyleProperty = DependencyProperty.Register(
            "Style", typeof(Style), typeof(ChartSeriesDescriptor), new PropertyMetadata(null));

        /// <summary>
        /// The type of series created when the context names none.
        /// </summary>
        public abstract Type DefaultType { get; }

        /// <summary>
        /// Gets or sets the path, on the context, of the items the series shows.
        /// </summary>
        public string ItemsSourcePath
        {
            get { return (string)GetValue(ItemsSourcePathProperty); }
            set { SetValue(ItemsSourcePathProperty, value); }
        }

        /// <summary>
        /// Gets or sets the path, on the context, of the type of series to create.
        /// </summary>
        public string TypePath
        {
            get { return (string)GetValue(TypePathProperty); }
            set { SetValue(TypePathProperty, value); }
        }

        /// <summary>
        /// Gets or sets the style given to each series created.
        /// </summary>
        public Style Style
        {
            get { return (Style)GetValue(StyleProperty); }
            set { SetValue(StyleProperty, value); }
        }

        /// <summary>
        /// Creates the series of the context.
        /// </summary>
        public ChartSeries CreateInstance(object context)
        {
            return CreateInstanceCore(context);
        }

        /// <summary>
        /// Creates the series of the context; the base creates the default instance.
        /// </summary>
        protected virtual ChartSeries CreateInstanceCore(object context)
        {
            return CreateDefaultInstance(context);
        }

        /// <summary>
        /// Creates a series of the type the context names at <see cref="TypePath"/> (or of
        /// <see cref="DefaultType"/>), styles it, makes the context its data context and binds its
        /// items to <see cref="ItemsSourcePath"/>.
        /// </summary>
        protected ChartSeries CreateDefaultInstance(object context)
        {
            var type = GetSeriesType(context);
            var series = (ChartSeries)Activator.CreateInstance(type);
            var style = Style;
            if (style != null && (style.TargetType == null || style.TargetType.IsAssignableFrom(type)))
            {
                series.Style = style;
            }

            series.DataContext = context;
            if (!string.IsNullOrEmpty(ItemsSourcePath))
            {
                BindingOperations.SetBinding(series, ChartSeries.ItemsSourceProperty, new Binding(ItemsSourcePath) { Source = context });
            }

            return series;
        }

        private Type GetSeriesType(object context)
        {
            if (!string.IsNullOrEmpty(TypePath) && context != null)
            {
                var property = TypeDescriptor.GetProperties(context)[TypePath];
                var named = property == null ? null : property.GetValue(context) as Type;
                if (named != null && typeof(ChartSeries).IsAssignableFrom(named) && !named.IsAbstract)
                {
                    return named;
                }
            }

            return DefaultType;
        }
    }

    /// <summary>
    /// Creates categorical series (line by default) and binds their categories and values to the
    /// items' <see cref="CategoryPath"/> and <see cref="ValuePath"/>.
    /// </summary>
    public class CategoricalSeriesDescriptor : ChartSeriesDescriptor
    {
        /// <summary>
        /// The path, on each item, of its category.
        /// </summary>
        public static readonly DependencyProperty CategoryPathProperty = DependencyProperty.Register(
            "CategoryPath", typeof(string), typeof(CategoricalSeriesDescriptor), new PropertyMetadata(null));

        /// <summary>
        /// The path, on each item, of its value.
        /// </summary>
        public static readonly DependencyProperty ValuePathProperty = DependencyProperty.Register(
            "ValuePath", typeof(string), typeof(CategoricalSeriesDescriptor), new PropertyMetadata(null));

        /// <summary>
        /// Gets or sets the path, on each item, of its category.
        /// </summary>
        public string CategoryPath
        {
            get { return (string)GetValue(CategoryPathProperty); }
            set { SetValue(CategoryPathProperty, value); }
        }

        /// <summary>
        /// Gets or sets the path, on each item, of its value.
        /// </summary>
        public string ValuePath
        {
            get { return (string)GetValue(ValuePathProperty); }
            set { SetValue(ValuePathProperty, value); }
        }

        /// <summary>
        /// A line series.
        /// </summary>
        public override Type DefaultType
        {
            get { return typeof(LineSeries); }
        }

        /// <summary>
        /// Creates the series and binds its categories and values.
        /// </summary>
        protected override ChartSeries CreateInstanceCore(object context)
        {
            var series = CreateDefaultInstance(context);
            var category = string.IsNullOrEmpty(CategoryPath) ? null : new PropertyNameDataPointBinding(CategoryPath);
            var value = string.IsNullOrEmpty(ValuePath) ? null : new PropertyNameDataPointBinding(ValuePath);
            var categorical = series as CategoricalSeries;
            if (categorical != null)
            {
                if (category != null)
                {
                    categorical.CategoryBinding = category;
                }

                if (value != null)
                {
                    categorical.ValueBinding = value;
                }
            }

            var radar = series as RadarPointSeries;
            if (radar != null)
            {
                if (category != null)
                {
                    radar.CategoryBinding = category;
                }

                if (value != null)
                {
                    radar.ValueBinding = value;
                }
            }

            return series;
        }
    }

    /// <summary>
    /// Picks the descriptor that creates the series of a view model.
    /// </summary>
    public abstract class ChartSeriesDescriptorSelector
    {
        /// <summary>
        /// The descriptor for the context, or null to create no series for it.
        /// </summary>
        public abstract ChartSeriesDescriptor SelectDescriptor(ChartSeriesProvider provider, object context);
    }

    /// <summary>
    /// The view models a chart makes its series from: one series per item of
    /// <see cref="Source"/>, created by the descriptor <see cref="SeriesDescriptorSelector"/>
    /// picks.
    /// </summary>
    public class ChartSeriesProvider : DependencyObject
    {
        /// <summary>
        /// The view models, one per series.
        /// </summary>
        public static readonly DependencyProperty SourceProperty = DependencyProperty.Register(
            "Source", typeof(IEnumerable), typeof(ChartSeriesProvider), new PropertyMetadata(null, OnSourceChanged));

        /// <summary>
        /// Picks the descriptor of each view model.
        /// </summary>
        public static readonly DependencyProperty SeriesDescriptorSelectorProperty = DependencyProperty.Register(
            "SeriesDescriptorSelector", typeof(ChartSeriesDescriptorSelector), typeof(ChartSeriesProvider), new PropertyMetadata(null, OnSelectorChanged));

        /// <summary>
        /// Raised when the series must be made again: the view models or the selector changed.
        /// </summary>
        internal event EventHandler SeriesChanged;

        /// <summary>
        /// Gets or sets the view models, one per series.
        /// </summary>
        public IEnumerable Source
        {
            get { return (IEnumerable)GetValue(SourceProperty); }
            set { SetValue(SourceProperty, value); }
        }

        /// <summary>
        /// Gets or sets what picks the descriptor of each view model.
        /// </summary>
        public ChartSeriesDescriptorSelector SeriesDescriptorSelector
        {
            get { return (ChartSeriesDescriptorSelector)GetValue(SeriesDescriptorSelectorProperty); }
            set { SetValue(SeriesDescriptorSelectorProperty, value); }
        }

        /// <summary>
        /// The series of the view models, in order; a view model with no descriptor gets none.
        /// </summary>
        internal IList<ChartSeries> CreateSeries()
        {
            var result = new List<ChartSeries>();
            var source = Source;
            var selector = SeriesDescriptorSelector;
            if (source == null || selector == null)
            {
                return result;
            }

            foreach (var context in source)
            {
                var descriptor = selector.SelectDescriptor(this, context);
                if (descriptor != null)
                {
                    result.Add(descriptor.CreateInstance(context));
                }
            }

            return result;
        }

        private void OnSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            RaiseSeriesChanged();
        }

        private void RaiseSeriesChanged()
        {
            var handler = SeriesChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        private static void OnSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var provider = (ChartSeriesProvider)d;
            var oldSource = e.OldValue as INotifyCollectionChanged;
            if (oldSource != null)
            {
                oldSource.CollectionChanged -= provider.OnSourceCollectionChanged;
            }

            var newSource = e.NewValue as INotifyCollectionChanged;
            if (newSource != null)
            {
                newSource.CollectionChanged += provider.OnSourceCollectionChanged;
            }

            provider.RaiseSeriesChanged();
        }

        private static void OnSelectorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((ChartSeriesProvider)d).RaiseSeriesChanged();
        }
    }
}
