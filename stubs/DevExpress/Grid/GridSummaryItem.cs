// Stand-in for DevExpress's WPF grid: a summary a grid computes for its groups.
using DevExpress.Data;

namespace DevExpress.Xpf.Grid
{
    /// <summary>
    /// A summary the grid computes for each group row, under the column of its FieldName.
    /// </summary>
    public class GridSummaryItem
    {
        /// <summary>
        /// The field name of the column the summary belongs to.
        /// </summary>
        public string FieldName { get; set; }

        /// <summary>
        /// How the summary gets its value.
        /// </summary>
        public SummaryItemType SummaryType { get; set; }

        /// <summary>
        /// Anything the owner keeps with the summary.
        /// </summary>
        public object Tag { get; set; }
    }
}
