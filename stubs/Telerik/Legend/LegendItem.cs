// Stand-in for Telerik UI for WPF: a legend item, the collection a chart fills with them, and
// the legend's hover modes.
using System.Collections.ObjectModel;

namespace Telerik.Windows.Controls.Legend
{
    /// <summary>
    /// One entry of a legend: the chart element it stands for, and its text.
    /// </summary>
    public class LegendItem
    {
        /// <summary>
        /// Creates the entry of the element.
        /// </summary>
        public LegendItem(object presenter)
        {
            Presenter = presenter;
        }

        /// <summary>
        /// The chart element the entry stands for: a series, or a data point of a pie.
        /// </summary>
        public object Presenter { get; private set; }

        /// <summary>
        /// The text of the entry: the series' title, or the slice's category.
        /// </summary>
        public string Title { get; set; }
    }

    /// <summary>
    /// The entries of a legend.
    /// </summary>
    public class LegendItemCollection : ObservableCollection<LegendItem>
    {
    }

    /// <summary>
    /// What the legend does when the pointer is over an entry.
    /// </summary>
    public enum LegendHoverMode
    {
        /// <summary>The other entries' elements fade.</summary>
        FadeOtherItems
    }
}
