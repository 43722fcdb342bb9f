// Stand-in for DevExpress's WPF grid: a column of a grid control.
namespace DevExpress.Xpf.Grid
{
    /// <summary>
    /// A column of a GridControl; the grid can also group its rows by it.
    /// </summary>
    public class GridColumn : ColumnBase
    {
        /// <summary>
        /// The column's place among the grouping columns; -1 when the rows are not grouped by it.
        /// </summary>
        internal int GroupIndex { get; set; } = -1;

        /// <summary>
        /// True while the grid groups its rows by this column.
        /// </summary>
        public bool IsGrouped
        {
            get { return GroupIndex >= 0; }
        }
    }
}
