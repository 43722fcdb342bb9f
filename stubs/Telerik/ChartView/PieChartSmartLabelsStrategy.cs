// Stand-in for Telerik UI for WPF (ChartView): how a pie chart places its slice labels.
namespace Telerik.Windows.Controls.ChartView
{
    /// <summary>
    /// Places a pie chart's slice labels so that they do not overlap.
    /// </summary>
    public class PieChartSmartLabelsStrategy
    {
        /// <summary>
        /// Gets or sets where the labels are placed.
        /// </summary>
        public PieChartLabelsDisplayMode DisplayMode { get; set; }
    }
}
