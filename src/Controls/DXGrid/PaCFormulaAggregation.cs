using System.ComponentModel;

namespace BoardToolbox.Controls.DXGrid
{
    /// <summary>
    /// This enum records the possible types of function for a pac formula
    /// </summary>
    public enum PaCFormulaAggregation
    {
        /// Summary:
        //     No aggregation
        [Description("None")]
        None,
        //
        // Summary:
        //     Equals to GridSummaryItemType.Sum.
        [Description("SUM")]
        Sum,
        //
        // Summary:
        //     Equals to GridSummaryItemType.Average.
        [Description("AVERAGE")]
        Avg,

        /// <summary>
        /// Description "AVERAGEEX" has no GridSummaryItemType counterpart among the comments here,
        /// unlike Sum, Avg, Min and Max.
        /// </summary>
        [Description("AVERAGEEX")]
        AvgX,
        //
        // Summary:
        //     Equals to GridSummaryItemType.Min.
        [Description("MIN")]
        Min,
        //
        // Summary:
        //     Equals to GridSummaryItemType.Max.
        [Description("MAX")]
        Max
    }
}
