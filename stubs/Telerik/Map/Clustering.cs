// Stand-in for Telerik UI for WPF: map item clusters and the generator that forms them.
using System;
using System.Collections.Generic;

namespace Telerik.Windows.Controls.Map
{
    /// <summary>
    /// Map items shown together as one cluster.
    /// </summary>
    public class ClusterData
    {
        private readonly List<object> _children = new List<object>();

        /// <summary>
        /// Creates an empty cluster at the location.
        /// </summary>
        public ClusterData(Location location)
        {
            Location = location;
        }

        /// <summary>
        /// Where the cluster is shown.
        /// </summary>
        public Location Location { get; private set; }

        /// <summary>
        /// The items of the cluster.
        /// </summary>
        public IList<object> Children
        {
            get { return _children; }
        }

        /// <summary>
        /// Gets or sets any data the cluster's template shows.
        /// </summary>
        public object Data { get; set; }
    }

    /// <summary>
    /// A map item and where it is, as the cluster generator sees it.
    /// </summary>
    public class MapObjectInfo
    {
        /// <summary>
        /// The map item.
        /// </summary>
        public object Item { get; private set; }

        /// <summary>
        /// Where the item is.
        /// </summary>
        public Location Location { get; private set; }
    }

    /// <summary>
    /// Forms clusters of items that lie close together at the current zoom level.
    /// </summary>
    public class DefaultClusterGenerator
    {
        /// <summary>
        /// Starts a cluster at the centre with the item as its first child.
        /// </summary>
        public virtual ClusterData CreateCluster(Location center, object item)
        {
            var cluster = new ClusterData(center);
            cluster.Children.Add(item);
            return cluster;
        }

        /// <summary>
        /// Whether the item lies close enough to the cluster's location to join it: within the
        /// span of one 256-pixel tile at the zoom level, that is 360 / 2^zoomLevel degrees.
        /// </summary>
        public virtual bool IsItemInClusterRegion(ClusterData cluster, MapObjectInfo info, int zoomLevel)
        {
            var span = 360.0 / Math.Pow(2, zoomLevel);
            return Math.Abs(cluster.Location.Latitude - info.Location.Latitude) <= span / 2
                && Math.Abs(cluster.Location.Longitude - info.Location.Longitude) <= span / 2;
        }
    }
}
