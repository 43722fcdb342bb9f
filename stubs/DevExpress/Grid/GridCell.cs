// Stand-in for DevExpress's WPF grid: a cell of a grid, named by its row handle and column.
namespace DevExpress.Xpf.Grid
{
    /// <summary>
    /// A cell, named by the handle of its row and its column.
    /// </summary>
    public class GridCell
    {
        /// <summary>
        /// Names the cell of <paramref name="column"/> in the row <paramref name="rowHandle"/>.
        /// </summary>
        public GridCell(int rowHandle, GridColumn column)
        {
            RowHandle = rowHandle;
            Column = column;
        }

        /// <summary>
        /// The handle of the cell's row.
        /// </summary>
        public int RowHandle { get; private set; }

        /// <summary>
        /// The cell's column.
        /// </summary>
        public GridColumn Column { get; private set; }
    }
}
