// Stand-in for Telerik UI for WPF: the attached location of an element shown on a map.
using System.Windows;
using Telerik.Windows.Controls.Map;

namespace Telerik.Windows.Controls
{
    /// <summary>
    /// Owns the attached <c>Location</c> of the elements placed on a map.
    /// </summary>
    public static class MapLayer
    {
        /// <summary>
        /// Where on the map an element is placed.
        /// </summary>
        public static readonly DependencyProperty LocationProperty = DependencyProperty.RegisterAttached(
            "Location", typeof(Location), typeof(MapLayer), new PropertyMetadata(default(Location)));

        /// <summary>
        /// Gets where on the map the element is placed.
        /// </summary>
        public static Location GetLocation(DependencyObject element)
        {
            return (Location)element.GetValue(LocationProperty);
        }

        /// <summary>
        /// Sets where on the map the element is placed.
        /// </summary>
        public static void SetLocation(DependencyObject element, Location value)
        {
            element.SetValue(LocationProperty, value);
        }
    }
}
