// Stand-in for Telerik UI for WPF: the heat map colorizer that maps values onto a gradient.
using System.Windows;
using System.Windows.Media;

namespace Telerik.Windows.Controls.HeatMap
{
    /// <summary>
    /// Colours each cell from a gradient, by where its value lies between the smallest and the
    /// largest value.
    /// </summary>
    public class HeatMapValueGradientColorizer : DependencyObject
    {
        /// <summary>
        /// The stops of the gradient.
        /// </summary>
        public static readonly DependencyProperty GradientStopsProperty = DependencyProperty.Register(
            "GradientStops", typeof(GradientStopCollection), typeof(HeatMapValueGradientColorizer), new PropertyMetadata(null));

        /// <summary>
        /// Starts with an empty gradient.
        /// </summary>
        public HeatMapValueGradientColorizer()
        {
            GradientStops = new GradientStopCollection();
        }

        /// <summary>
        /// Gets or sets the stops of the gradient.
        /// </summary>
        public GradientStopCollection GradientStops
        {
            get { return (GradientStopCollection)GetValue(GradientStopsProperty); }
            set { SetValue(GradientStopsProperty, value); }
        }
    }
}
