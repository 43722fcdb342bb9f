// Stand-in for DevExpress's WPF grid: the kinds of summary a grid computes.
namespace DevExpress.Data
{
    /// <summary>
    /// How a summary item gets its value. The stand-in computes custom summaries only: the grid
    /// asks its CustomSummary handlers for each value.
    /// </summary>
    public enum SummaryItemType
    {
        /// <summary>The value comes from the grid's CustomSummary event.</summary>
        Custom
    }
}
