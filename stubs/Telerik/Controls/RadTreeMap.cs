// Stand-in for Telerik UI for WPF: the tree map. Each bound item gets a tile whose data context
// wraps the item; the tiles are listed, not laid out by size.
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls.TreeMap;

namespace Telerik.Windows.Controls
{
    /// <summary>
    /// Shows its items as tiles.
    /// </summary>
    public class RadTreeMap : ItemsControl
    {
        /// <summary>
        /// Each item is shown in a <see cref="RadTreeMapItem"/>.
        /// </summary>
        protected override DependencyObject GetContainerForItemOverride()
        {
            return new RadTreeMapItem();
        }

        /// <summary>
        /// An item that is already a <see cref="RadTreeMapItem"/> is its own container.
        /// </summary>
        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is RadTreeMapItem;
        }

        /// <summary>
        /// The tile's data context is a <see cref="TreeMapData"/> around the item.
        /// </summary>
        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            base.PrepareContainerForItemOverride(element, item);
            var tile = element as RadTreeMapItem;
            if (tile != null && tile != item)
            {
                tile.DataContext = new TreeMapData(item);
            }
        }
    }

    /// <summary>
    /// The tile of one tree map item.
    /// </summary>
    public class RadTreeMapItem : ContentControl
    {
    }
}
