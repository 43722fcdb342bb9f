// Stand-in for Telerik UI for WPF (ChartView): the series kinds that src uses. Each makes its
// data points from its items through its value bindings; nothing is drawn.
using System.Collections;
using System.Collections.ObjectModel;
using System.Windows;
using Telerik.Charting;

namespace Telerik.Windows.Controls.ChartView
{
    /// <summary>
    /// A cartesian series of values by category.
    /// </summary>
    public abstract class CategoricalSeries : CartesianSeries
    {
        /// <summary>
        /// Reads each item's category.
        /// </summary>
        public static readonly DependencyProperty CategoryBindingProperty = DependencyProperty.Register(
            "CategoryBinding", typeof(PropertyNameDataPointBinding), typeof(CategoricalSeries), new PropertyMetadata(null, OnBindingChanged));

        /// <summary>
        /// Reads each item's value.
        /// </summary>
        public static readonly DependencyProperty ValueBindingProperty = DependencyProperty.Register(
            "ValueBinding", typeof(PropertyNameDataPointBinding), typeof(CategoricalSeries), new PropertyMetadata(null, OnBindingChanged));

        /// <summary>
        /// How the series shares categories with the other series of the chart.
        /// </summary>
        public static readonly DependencyProperty CombineModeProperty = DependencyProperty.Register(
            "CombineMode", typeof(ChartSeriesCombineMode), typeof(CategoricalSeries), new PropertyMetadata(ChartSeriesCombineMode.None));

        private readonly Collection<CategoricalDataPoint> _dataPoints = new Collection<CategoricalDataPoint>();

        /// <summary>
        /// Gets or sets what reads each item's category.
        /// </summary>
        public PropertyNameDataPointBinding CategoryBinding
        {
            get { return (PropertyNameDataPointBinding)GetValue(CategoryBindingProperty); }
            set { SetValue(CategoryBindingProperty, value); }
        }

        /// <summary>
        /// Gets or sets what reads each item's value.
        /// </summary>
        public PropertyNameDataPointBinding ValueBinding
        {
            get { return (PropertyNameDataPointBinding)GetValue(ValueBindingProperty); }
            set { SetValue(ValueBindingProperty, value); }
        }

        /// <summary>
        /// Gets or sets how the series shares categories with the other series.
        /// </summary>
        public ChartSeriesCombineMode CombineMode
        {
            get { return (ChartSeriesCombineMode)GetValue(CombineModeProperty); }
            set { SetValue(CombineModeProperty, value); }
        }

        /// <summary>
        /// One point per item: its category and value.
        /// </summary>
        public Collection<CategoricalDataPoint> DataPoints
        {
            get { return _dataPoints; }
        }

        internal override IList Points
        {
            get { return _dataPoints; }
        }

        /// <summary>
        /// Makes the point of the item, with the category and value its bindings read.
        /// </summary>
        protected override DataPoint CreateDataPoint(object item)
        {
            return Categorical.Create(this, item, CategoryBinding, ValueBinding);
        }
    }

    /// <summary>
    /// A categorical series shown as a line.
    /// </summary>
    public class LineSeries : CategoricalSeries
    {
    }

    /// <summary>
    /// A categorical series shown as points.
    /// </summary>
    public class PointSeries : CategoricalSeries
    {
    }

    /// <summary>
    /// A categorical series shown as bars (columns), side by side or stacked as its combine mode
    /// says.
    /// </summary>
    public class BarSeries : CategoricalSeries
    {
    }

    /// <summary>
    /// A categorical series shown as a box and its whiskers per category; the stand-in reads each
    /// item's category and value as the other categorical series do.
    /// </summary>
    public class BoxPlotSeries : CategoricalSeries
    {
    }

    /// <summary>
    /// A cartesian series of ranges (low to high) by category.
    /// </summary>
    public abstract class RangeSeriesBase : CartesianSeries
    {
        /// <summary>
        /// Reads each item's category.
        /// </summary>
        public static readonly DependencyProperty CategoryBindingProperty = DependencyProperty.Register(
            "CategoryBinding", typeof(PropertyNameDataPointBinding), typeof(RangeSeriesBase), new PropertyMetadata(null, OnBindingChanged));

        /// <summary>
        /// Reads each item's low value.
        /// </summary>
        public static readonly DependencyProperty LowBindingProperty = DependencyProperty.Register(
            "LowBinding", typeof(PropertyNameDataPointBinding), typeof(RangeSeriesBase), new PropertyMetadata(null, OnBindingChanged));

        /// <summary>
        /// Reads each item's high value.
        /// </summary>
        public static readonly DependencyProperty HighBindingProperty = DependencyProperty.Register(
            "HighBinding", typeof(PropertyNameDataPointBinding), typeof(RangeSeriesBase), new PropertyMetadata(null, OnBindingChanged));

        private readonly Collection<RangeDataPoint> _dataPoints = new Collection<RangeDataPoint>();

        /// <summary>
        /// Gets or sets what reads each item's category.
        /// </summary>
        public PropertyNameDataPointBinding CategoryBinding
        {
            get { return (PropertyNameDataPointBinding)GetValue(CategoryBindingProperty); }
            set { SetValue(CategoryBindingProperty, value); }
        }

        /// <summary>
        /// Gets or sets what reads each item's low value.
        /// </summary>
        public PropertyNameDataPointBinding LowBinding
        {
            get { return (PropertyNameDataPointBinding)GetValue(LowBindingProperty); }
            set { SetValue(LowBindingProperty, value); }
        }

        /// <summary>
        /// Gets or sets what reads each item's high value.
        /// </summary>
        public PropertyNameDataPointBinding HighBinding
        {
            get { return (PropertyNameDataPointBinding)GetValue(HighBindingProperty); }
            set { SetValue(HighBindingProperty, value); }
        }

        /// <summary>
        /// One point per item: its category, low and high values.
        /// </summary>
        public Collection<RangeDataPoint> DataPoints
        {
            get { return _dataPoints; }
        }

        internal override IList Points
        {
            get { return _dataPoints; }
        }

        /// <summary>
        /// Makes the point of the item, with the category, low and high values its bindings read
        /// (0 where a value is missing).
        /// </summary>
        protected override DataPoint CreateDataPoint(object item)
        {
            var point = Attach(new RangeDataPoint(), item);
            point.Category = CategoryBinding != null ? CategoryBinding.GetValue(item) : null;
            point.Low = (LowBinding != null ? LowBinding.GetNumber(item) : null) ?? 0;
            point.High = (HighBinding != null ? HighBinding.GetNumber(item) : null) ?? 0;
            return point;
        }
    }

    /// <summary>
    /// A range series shown as floating bars.
    /// </summary>
    public class RangeBarSeries : RangeSeriesBase
    {
        /// <summary>
        /// How the series shares categories with the other series of the chart.
        /// </summary>
        public static readonly DependencyProperty CombineModeProperty = DependencyProperty.Register(
            "CombineMode", typeof(ChartSeriesCombineMode), typeof(RangeBarSeries), new PropertyMetadata(ChartSeriesCombineMode.None));

        /// <summary>
        /// Gets or sets how the series shares categories with the other series.
        /// </summary>
        public ChartSeriesCombineMode CombineMode
        {
            get { return (ChartSeriesCombineMode)GetValue(CombineModeProperty); }
            set { SetValue(CombineModeProperty, value); }
        }
    }

    /// <summary>
    /// A series of a polar (radar) chart: values by category, around the chart.
    /// </summary>
    public class RadarPointSeries : PointTemplateSeries
    {
        /// <summary>
        /// Reads each item's category.
        /// </summary>
        public static readonly DependencyProperty CategoryBindingProperty = DependencyProperty.Register(
            "CategoryBinding", typeof(PropertyNameDataPointBinding), typeof(RadarPointSeries), new PropertyMetadata(null, OnBindingChanged));

        /// <summary>
        /// Reads each item's value.
        /// </summary>
        public static readonly DependencyProperty ValueBindingProperty = DependencyProperty.Register(
            "ValueBinding", typeof(PropertyNameDataPointBinding), typeof(RadarPointSeries), new PropertyMetadata(null, OnBindingChanged));

        /// <summary>
        /// How the series shares categories with the other series of the chart.
        /// </summary>
        public static readonly DependencyProperty CombineModeProperty = DependencyProperty.Register(
            "CombineMode", typeof(ChartSeriesCombineMode), typeof(RadarPointSeries), new PropertyMetadata(ChartSeriesCombineMode.None));

        private readonly Collection<CategoricalDataPoint> _dataPoints = new Collection<CategoricalDataPoint>();

        /// <summary>
        /// Gets or sets what reads each item's category.
        /// </summary>
        public PropertyNameDataPointBinding CategoryBinding
        {
            get { return (PropertyNameDataPointBinding)GetValue(CategoryBindingProperty); }
            set { SetValue(CategoryBindingProperty, value); }
        }

        /// <summary>
        /// Gets or sets what reads each item's value.
        /// </summary>
        public PropertyNameDataPointBinding ValueBinding
        {
            get { return (PropertyNameDataPointBinding)GetValue(ValueBindingProperty); }
            set { SetValue(ValueBindingProperty, value); }
        }

        /// <summary>
        /// Gets or sets how the series shares categories with the other series.
        /// </summary>
        public ChartSeriesCombineMode CombineMode
        {
            get { return (ChartSeriesCombineMode)GetValue(CombineModeProperty); }
            set { SetValue(CombineModeProperty, value); }
        }

        /// <summary>
        /// One point per item: its category and value.
        /// </summary>
        public Collection<CategoricalDataPoint> DataPoints
        {
            get { return _dataPoints; }
        }

        internal override IList Points
        {
            get { return _dataPoints; }
        }

        /// <summary>
        /// Makes the point of the item, with the category and value its bindings read.
        /// </summary>
        protected override DataPoint CreateDataPoint(object item)
        {
            return Categorical.Create(this, item, CategoryBinding, ValueBinding);
        }
    }

    /// <summary>
    /// A radar series whose points are joined by a line.
    /// </summary>
    public class RadarLineSeries : RadarPointSeries
    {
        /// <summary>
        /// Whether the line joins the last point back to the first.
        /// </summary>
        public static readonly DependencyProperty IsClosedProperty = DependencyProperty.Register(
            "IsClosed", typeof(bool), typeof(RadarLineSeries), new PropertyMetadata(true));

        /// <summary>
        /// Gets or sets whether the line joins the last point back to the first.
        /// </summary>
        public bool IsClosed
        {
            get { return (bool)GetValue(IsClosedProperty); }
            set { SetValue(IsClosedProperty, value); }
        }
    }

    /// <summary>
    /// The series of a pie chart: one slice per item, sized by its value.
    /// </summary>
    public class PieSeries : ChartSeries
    {
        /// <summary>
        /// Reads each item's value.
        /// </summary>
        public static readonly DependencyProperty ValueBindingProperty = DependencyProperty.Register(
            "ValueBinding", typeof(PropertyNameDataPointBinding), typeof(PieSeries), new PropertyMetadata(null, OnBindingChanged));

        /// <summary>
        /// The style of each slice's shape.
        /// </summary>
        public static readonly DependencyProperty DefaultSliceStyleProperty = DependencyProperty.Register(
            "DefaultSliceStyle", typeof(Style), typeof(PieSeries), new PropertyMetadata(null));

        /// <summary>
        /// The radius of the pie, as a part of the largest radius that fits.
        /// </summary>
        public static readonly DependencyProperty RadiusFactorProperty = DependencyProperty.Register(
            "RadiusFactor", typeof(double), typeof(PieSeries), new PropertyMetadata(1.0));

        private readonly Collection<PieDataPoint> _dataPoints = new Collection<PieDataPoint>();

        /// <summary>
        /// Gets or sets what reads each item's value.
        /// </summary>
        public PropertyNameDataPointBinding ValueBinding
        {
            get { return (PropertyNameDataPointBinding)GetValue(ValueBindingProperty); }
            set { SetValue(ValueBindingProperty, value); }
        }

        /// <summary>
        /// Gets or sets the style of each slice's shape.
        /// </summary>
        public Style DefaultSliceStyle
        {
            get { return (Style)GetValue(DefaultSliceStyleProperty); }
            set { SetValue(DefaultSliceStyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the radius of the pie, as a part of the largest radius that fits.
        /// </summary>
        public double RadiusFactor
        {
            get { return (double)GetValue(RadiusFactorProperty); }
            set { SetValue(RadiusFactorProperty, value); }
        }

        internal override IList Points
        {
            get { return _dataPoints; }
        }

        /// <summary>
        /// Makes the slice of the item, with the value its binding reads (0 where it is missing).
        /// </summary>
        protected override DataPoint CreateDataPoint(object item)
        {
            var point = Attach(new PieDataPoint(), item);
            point.Value = (ValueBinding != null ? ValueBinding.GetNumber(item) : null) ?? 0;
            return point;
        }
    }

    /// <summary>
    /// A pie series shown as a ring: one arc per item, sized by its value.
    /// </summary>
    public class DoughnutSeries : PieSeries
    {
    }

    /// <summary>
    /// Makes the categorical points shared by cartesian and radar series.
    /// </summary>
    internal static class Categorical
    {
        /// <summary>
        /// The point of the item for the series, with the category and value the bindings read.
        /// </summary>
        internal static CategoricalDataPoint Create(ChartSeries series, object item, PropertyNameDataPointBinding categoryBinding, PropertyNameDataPointBinding valueBinding)
        {
            var point = series.Attach(new CategoricalDataPoint(), item);
            point.Category = categoryBinding != null ? categoryBinding.GetValue(item) : null;
            point.Value = valueBinding != null ? valueBinding.GetNumber(item) : null;
            return point;
        }
    }
}
