// Stand-in for DevExpress's WPF grid: the parts a table view is made of.
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace DevExpress.Xpf.Grid
{
    /// <summary>
    /// The thumb a user drags to resize a column.
    /// </summary>
    public class GridThumb : Thumb
    {
    }

    /// <summary>
    /// The row of column headers of a view; its DataContext is a HeadersData.
    /// </summary>
    public class HeaderItemsControl : ItemsControl
    {
    }

    /// <summary>
    /// The element of one cell: it presents the cell's value, and its DataContext is the
    /// cell's GridCellData.
    /// </summary>
    public class GridCellContentPresenter : ContentPresenter
    {
        /// <summary>
        /// The cell's column.
        /// </summary>
        public ColumnBase Column { get; internal set; }

        /// <summary>
        /// The cell's row.
        /// </summary>
        public RowData RowData { get; internal set; }
    }

    /// <summary>
    /// The scrolled area of a table view, below the headers: the panel its rows go in. It
    /// scrolls through its scroll viewer, as a stack panel does. The stand-in puts only the
    /// open editor in it.
    /// </summary>
    public class DataPresenter : StackPanel
    {
    }
}
