// Stand-in for Telerik UI for WPF (ChartView): the behaviour that lets the user pan and zoom a
// chart. It holds the directions allowed; the chart's zoom is kept by the chart itself.
namespace Telerik.Windows.Controls.ChartView
{
    /// <summary>
    /// Lets the user zoom into a chart and pan the zoomed chart.
    /// </summary>
    public class ChartPanAndZoomBehavior : ChartBehavior
    {
        /// <summary>
        /// Gets or sets in which directions the chart can be zoomed.
        /// </summary>
        public ChartPanZoomMode ZoomMode { get; set; }

        /// <summary>
        /// Gets or sets in which directions the zoomed chart can be panned.
        /// </summary>
        public ChartPanZoomMode PanMode { get; set; }
    }
}
