// Stand-in for DevExpress's WPF grid: the step of a custom summary calculation.
namespace DevExpress.Data
{
    /// <summary>
    /// The step a CustomSummary event is raised for. The stand-in asks each custom summary
    /// once per group, in a Start step, and takes the TotalValue its handler gives.
    /// </summary>
    public enum CustomSummaryProcess
    {
        /// <summary>The summary of a group starts; the handler may give the value at once.</summary>
        Start
    }
}
