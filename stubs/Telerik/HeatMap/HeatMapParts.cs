// Stand-in for Telerik UI for WPF: the parts of the heat map's template (cell grid, row labels),
// its header labels and its cell data points. Nothing is drawn.
using System.Windows.Controls;

namespace Telerik.Windows.Controls.HeatMap
{
    /// <summary>
    /// The grid of coloured cells in a heat map's template.
    /// </summary>
    public class HeatMapColorGrid : Control
    {
    }

    /// <summary>
    /// The row labels in a heat map's template.
    /// </summary>
    public class HeatMapRowLabelsControl : Control
    {
    }

    /// <summary>
    /// The label of one row or column of a heat map.
    /// </summary>
    public class HeatMapLabelInfo
    {
        /// <summary>
        /// Creates the label of a row or column.
        /// </summary>
        public HeatMapLabelInfo(object header)
        {
            Header = header;
        }

        /// <summary>
        /// The header shown for the row or column.
        /// </summary>
        public object Header { get; private set; }
    }

    /// <summary>
    /// One cell of a heat map: the item of its row and the index of its column.
    /// </summary>
    public class HeatMapCellDataPoint
    {
        /// <summary>
        /// The item of the cell's row.
        /// </summary>
        public object DataItem { get; private set; }

        /// <summary>
        /// The index of the cell's column.
        /// </summary>
        public int ColumnIndex { get; private set; }
    }
}
