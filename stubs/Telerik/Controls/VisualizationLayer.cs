// Stand-in for Telerik UI for WPF: the map layer that shows bound items at their locations. It
// finds which items lie in a rectangle; items are listed, not placed on the map.
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls.Map;

namespace Telerik.Windows.Controls
{
    /// <summary>
    /// A map layer of bound items, each placed at the <see cref="MapLayer"/> location its
    /// template gives it, optionally grouped into clusters.
    /// </summary>
    public class VisualizationLayer : ItemsControl
    {
        /// <summary>
        /// Whether nearby items are shown as clusters.
        /// </summary>
        public static readonly DependencyProperty ClusteringEnabledProperty = DependencyProperty.Register(
            "ClusteringEnabled", typeof(bool), typeof(VisualizationLayer), new PropertyMetadata(false));

        /// <summary>
        /// The template of a cluster; its data context is the <see cref="ClusterData"/>.
        /// </summary>
        public static readonly DependencyProperty ClusterItemTemplateProperty = DependencyProperty.Register(
            "ClusterItemTemplate", typeof(DataTemplate), typeof(VisualizationLayer), new PropertyMetadata(null));

        /// <summary>
        /// Forms the clusters.
        /// </summary>
        public static readonly DependencyProperty ClusterGeneratorProperty = DependencyProperty.Register(
            "ClusterGenerator", typeof(DefaultClusterGenerator), typeof(VisualizationLayer), new PropertyMetadata(null));

        /// <summary>
        /// Gets or sets whether nearby items are shown as clusters.
        /// </summary>
        public bool ClusteringEnabled
        {
            get { return (bool)GetValue(ClusteringEnabledProperty); }
            set { SetValue(ClusteringEnabledProperty, value); }
        }

        /// <summary>
        /// Gets or sets the template of a cluster.
        /// </summary>
        public DataTemplate ClusterItemTemplate
        {
            get { return (DataTemplate)GetValue(ClusterItemTemplateProperty); }
            set { SetValue(ClusterItemTemplateProperty, value); }
        }

        /// <summary>
        /// Gets or sets what forms the clusters.
        /// </summary>
        public DefaultClusterGenerator ClusterGenerator
        {
            get { return (DefaultClusterGenerator)GetValue(ClusterGeneratorProperty); }
            set { SetValue(ClusterGeneratorProperty, value); }
        }

        /// <summary>
        /// The items whose location lies in the rectangle. An item's location is the
        /// <see cref="MapLayer"/> location set on it or on its shown element; an item with no
        /// location yet (not shown) is left out.
        /// </summary>
        public IEnumerable<object> GetItemsInRectangle(LocationRect rect)
        {
            var result = new List<object>();
            foreach (var item in Items)
            {
                Location location;
                if (TryGetLocation(item, out location) && rect.Contains(location))
                {
                    result.Add(item);
                }
            }

            return result;
        }

        private bool TryGetLocation(object item, out Location location)
        {
            var element = item as DependencyObject ?? ItemContainerGenerator.ContainerFromItem(item);
            if (element == null)
            {
                location = default(Location);
                return false;
            }

            if (HasLocation(element))
            {
                location = MapLayer.GetLocation(element);
                return true;
            }

            foreach (var child in element.ChildrenOfType<DependencyObject>())
            {
                if (HasLocation(child))
                {
                    location = MapLayer.GetLocation(child);
                    return true;
                }
            }

            location = default(Location);
            return false;
        }

        private static bool HasLocation(DependencyObject element)
        {
            return element.ReadLocalValue(MapLayer.LocationProperty) != DependencyProperty.UnsetValue;
        }
    }
}
