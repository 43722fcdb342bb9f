// Stand-in for Telerik UI for WPF (chart view model): the chart nodes, the data points of the
// series and their selection.
using Telerik.Windows.Controls.ChartView;

namespace Telerik.Charting
{
    /// <summary>
    /// A part of a chart's model: a series or one of its points.
    /// </summary>
    public class ChartNode
    {
        /// <summary>
        /// The node this node belongs to (a point's series), or null.
        /// </summary>
        public ChartNode Parent { get; internal set; }

        /// <summary>
        /// The element that shows the node (a point's or a series' series control).
        /// </summary>
        public object Presenter { get; internal set; }
    }

    /// <summary>
    /// One point of a chart series, made from one bound item.
    /// </summary>
    public abstract class DataPoint : ChartNode
    {
        private bool _isSelected;

        /// <summary>
        /// The item the point was made from.
        /// </summary>
        public object DataItem { get; internal set; }

        /// <summary>
        /// Gets or sets whether the point is selected. A change is reported to the selection
        /// behaviours of the point's chart.
        /// </summary>
        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }

            set
            {
                if (_isSelected == value)
                {
                    return;
                }

                _isSelected = value;
                var series = Presenter as ChartSeries;
                if (series != null)
                {
                    series.OnDataPointSelectionChanged(this);
                }
            }
        }
    }

    /// <summary>
    /// A point with a category and a value.
    /// </summary>
    public class CategoricalDataPoint : DataPoint
    {
        /// <summary>
        /// The category of the point.
        /// </summary>
        public object Category { get; internal set; }

        /// <summary>
        /// The value of the point; null when the item has none.
        /// </summary>
        public double? Value { get; internal set; }
    }

    /// <summary>
    /// A point with a category and a range from low to high.
    /// </summary>
    public class RangeDataPoint : DataPoint
    {
        /// <summary>
        /// The category of the point.
        /// </summary>
        public object Category { get; internal set; }

        /// <summary>
        /// The low end of the range.
        /// </summary>
        public double Low { get; internal set; }

        /// <summary>
        /// The high end of the range.
        /// </summary>
        public double High { get; internal set; }
    }

    /// <summary>
    /// A point with open, high, low and close values.
    /// </summary>
    public class OhlcDataPoint : DataPoint
    {
        /// <summary>
        /// The opening value.
        /// </summary>
        public double Open { get; internal set; }

        /// <summary>
        /// The highest value.
        /// </summary>
        public double High { get; internal set; }

        /// <summary>
        /// The lowest value.
        /// </summary>
        public double Low { get; internal set; }

        /// <summary>
        /// The closing value.
        /// </summary>
        public double Close { get; internal set; }
    }

    /// <summary>
    /// A slice of a pie: a value.
    /// </summary>
    public class PieDataPoint : DataPoint
    {
        /// <summary>
        /// The value of the slice.
        /// </summary>
        public double Value { get; internal set; }
    }
}
