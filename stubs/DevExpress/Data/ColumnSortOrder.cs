// Stand-in for DevExpress's WPF grid: the sort direction of a grid column.
namespace DevExpress.Data
{
    /// <summary>
    /// The direction a column sorts its rows in.
    /// </summary>
    public enum ColumnSortOrder
    {
        /// <summary>The column does not sort.</summary>
        None,
        /// <summary>Smallest values first.</summary>
        Ascending,
        /// <summary>Largest values first.</summary>
        Descending
    }
}
