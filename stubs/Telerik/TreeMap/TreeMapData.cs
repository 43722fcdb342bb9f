// Stand-in for Telerik UI for WPF: the wrapper the tree map puts around each bound item.
namespace Telerik.Windows.Controls.TreeMap
{
    /// <summary>
    /// A bound item as the tree map shows it; the data context of its tile.
    /// </summary>
    public class TreeMapData
    {
        /// <summary>
        /// Wraps the item.
        /// </summary>
        public TreeMapData(object dataItem)
        {
            DataItem = dataItem;
        }

        /// <summary>
        /// The bound item.
        /// </summary>
        public object DataItem { get; private set; }
    }
}
