// Stand-in for Telerik UI for WPF: the area sparkline. It holds its data and the paths of the
// x and y values; no line is drawn.
using System.Collections;
using System.Windows;
using System.Windows.Controls;

namespace Telerik.Windows.Controls
{
    /// <summary>
    /// A small area chart of a sequence of items.
    /// </summary>
    public class RadAreaSparkline : Control
    {
        /// <summary>
        /// The items to chart.
        /// </summary>
        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register(
            "ItemsSource", typeof(IEnumerable), typeof(RadAreaSparkline), new PropertyMetadata(null));

        /// <summary>
        /// The path of each item's x value.
        /// </summary>
        public static readonly DependencyProperty XValuePathProperty = DependencyProperty.Register(
            "XValuePath", typeof(string), typeof(RadAreaSparkline), new PropertyMetadata(null));

        /// <summary>
        /// The path of each item's y value.
        /// </summary>
        public static readonly DependencyProperty YValuePathProperty = DependencyProperty.Register(
            "YValuePath", typeof(string), typeof(RadAreaSparkline), new PropertyMetadata(null));

        /// <summary>
        /// Gets or sets the items to chart.
        /// </summary>
        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        /// <summary>
        /// Gets or sets the path of each item's x value.
        /// </summary>
        public string XValuePath
        {
            get { return (string)GetValue(XValuePathProperty); }
            set { SetValue(XValuePathProperty, value); }
        }

        /// <summary>
        /// Gets or sets the path of each item's y value.
        /// </summary>
        public string YValuePath
        {
            get { return (string)GetValue(YValuePathProperty); }
            set { SetValue(YValuePathProperty, value); }
        }
    }
}
