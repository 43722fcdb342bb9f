// Stand-in for Telerik UI for WPF: the data of the classic chart (series, points, series
// definitions and their settings).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Media;

namespace Telerik.Windows.Controls.Charting
{
    /// <summary>
    /// The points of one series and how the series is shown.
    /// </summary>
    public class DataSeries : ObservableCollection<DataPoint>
    {
        /// <summary>
        /// Gets or sets how the series is shown (bars, line, ...).
        /// </summary>
        public SeriesDefinition Definition { get; set; }

        /// <summary>
        /// Gets or sets the series' text in the legend.
        /// </summary>
        public string LegendLabel { get; set; }

        /// <summary>
        /// Adds the points at the end, in order.
        /// </summary>
        public void AddRange(IEnumerable<DataPoint> points)
        {
            foreach (var point in points)
            {
                Add(point);
            }
        }
    }

    /// <summary>
    /// One point of a series.
    /// </summary>
    public class DataPoint
    {
        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        public double YValue { get; set; }

        /// <summary>
        /// Gets or sets the item the point was made from.
        /// </summary>
        public object DataItem { get; set; }

        /// <summary>
        /// Gets or sets the text of the point's label.
        /// </summary>
        public string Label { get; set; }
    }

    /// <summary>
    /// How a series is shown, with its labels, tooltips and interactivity.
    /// </summary>
    public abstract class SeriesDefinition
    {
        /// <summary>
        /// Gets or sets how the user can select the series' items.
        /// </summary>
        public InteractivitySettings InteractivitySettings { get; set; }

        /// <summary>
        /// Gets or sets whether each item shows its label.
        /// </summary>
        public bool ShowItemLabels { get; set; }

        /// <summary>
        /// Gets or sets the format of the item labels, as for double.ToString.
        /// </summary>
        public string ItemLabelFormat { get; set; }

        /// <summary>
        /// Gets or sets whether each item shows a tooltip.
        /// </summary>
        public bool ShowItemToolTips { get; set; }

        /// <summary>
        /// Gets or sets the format of the item tooltips, as for double.ToString.
        /// </summary>
        public string ItemToolTipFormat { get; set; }
    }

    /// <summary>
    /// A series shown as bars.
    /// </summary>
    public class BarSeriesDefinition : SeriesDefinition
    {
    }

    /// <summary>
    /// A series shown as a line.
    /// </summary>
    public class LineSeriesDefinition : SeriesDefinition
    {
        /// <summary>
        /// Gets or sets whether each point shows a mark.
        /// </summary>
        public bool ShowPointMarks { get; set; }
    }

    /// <summary>
    /// How the user can select the items of a series.
    /// </summary>
    public class InteractivitySettings
    {
        /// <summary>
        /// Gets or sets how many items can be selected.
        /// </summary>
        public ChartSelectionMode SelectionMode { get; set; }

        /// <summary>
        /// Gets or sets what a selection takes in (one item, ...).
        /// </summary>
        public InteractivityScope SelectionScope { get; set; }
    }

    /// <summary>
    /// What a selection takes in.
    /// </summary>
    public enum InteractivityScope
    {
        /// <summary>The single item.</summary>
        Item
    }

    /// <summary>
    /// How the series of a classic chart are animated.
    /// </summary>
    public class AnimationSettings
    {
        /// <summary>
        /// Gets or sets how long the whole series animation lasts.
        /// </summary>
        public TimeSpan TotalSeriesAnimationDuration { get; set; }
    }

    /// <summary>
    /// Brushes given to series in turn.
    /// </summary>
    public class BrushCollection : ObservableCollection<Brush>
    {
        /// <summary>
        /// Adds the brushes at the end, in order.
        /// </summary>
        public void AddRange(IEnumerable<Brush> brushes)
        {
            foreach (var brush in brushes)
            {
                Add(brush);
            }
        }
    }

    /// <summary>
    /// The arguments of a click on a chart item.
    /// </summary>
    public class ChartItemClickEventArgs : EventArgs
    {
        /// <summary>
        /// The clicked point.
        /// </summary>
        public DataPoint DataPoint { get; private set; }
    }

    /// <summary>
    /// Styles a chart item as it is created: gets the item, its default style, its point and its
    /// series, and answers the style to use.
    /// </summary>
    public delegate System.Windows.Style CreateItemStyleDelegate(System.Windows.Controls.Control item, System.Windows.Style baseStyle, DataPoint dataPoint, DataSeries dataSeries);
}
