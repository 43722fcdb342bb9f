// Stand-in for Telerik UI for WPF (ChartView): the chart enumerations that src names. An
// enumeration src only uses as a setting's type has no values here.
namespace Telerik.Windows.Controls.ChartView
{
    /// <summary>
    /// In which directions grid or strip lines are drawn.
    /// </summary>
    public enum GridLineVisibility
    {
        /// <summary>In no direction.</summary>
        None,

        /// <summary>Vertical lines (along the x axis).</summary>
        X,

        /// <summary>Horizontal lines (along the y axis).</summary>
        Y,

        /// <summary>Both.</summary>
        XY
    }

    /// <summary>
    /// Which of the major grid lines are drawn.
    /// </summary>
    public enum GridLineRenderMode
    {
        /// <summary>Every line.</summary>
        All
    }

    /// <summary>
    /// Which grid lines of a polar chart are drawn.
    /// </summary>
    public enum PolarGridLineVisibility
    {
        /// <summary>Both the circles and the spokes.</summary>
        Both
    }

    /// <summary>
    /// Where pie slice labels are placed.
    /// </summary>
    public enum PieChartLabelsDisplayMode
    {
        /// <summary>Inside the slices.</summary>
        Inside
    }

    /// <summary>
    /// In which directions the chart can be panned or zoomed.
    /// </summary>
    public enum ChartPanZoomMode
    {
        /// <summary>In no direction.</summary>
        None,

        /// <summary>Horizontally.</summary>
        Horizontal,

        /// <summary>Both horizontally and vertically.</summary>
        Both
    }

    /// <summary>
    /// What dragging over the chart does.
    /// </summary>
    public enum ChartDragMode
    {
        /// <summary>Nothing.</summary>
        None,

        /// <summary>It pans the chart.</summary>
        Pan
    }

    /// <summary>
    /// What dragging over the chart is set to do.
    /// </summary>
    public enum DragModeType
    {
        /// <summary>Pan the chart.</summary>
        Pan,

        /// <summary>Zoom into the dragged rectangle.</summary>
        Zoom,

        /// <summary>Both.</summary>
        ZoomAndPan
    }

    /// <summary>
    /// What the chart does when the pointer is over a series.
    /// </summary>
    public enum ChartHoverMode
    {
    }

    /// <summary>
    /// What a pie chart does when the pointer is over a slice.
    /// </summary>
    public enum PieChartHoverMode
    {
    }

    /// <summary>
    /// How the track ball snaps to data points.
    /// </summary>
    public enum TrackBallSnapMode
    {
    }
}
