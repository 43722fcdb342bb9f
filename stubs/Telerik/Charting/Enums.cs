// Stand-in for Telerik UI for WPF (chart view model): the chart enumerations that src names.
namespace Telerik.Charting
{
    /// <summary>
    /// How the series of a chart share a category.
    /// </summary>
    public enum ChartSeriesCombineMode
    {
        /// <summary>Each series is shown on its own, over the others.</summary>
        None,

        /// <summary>The series are shown side by side.</summary>
        Cluster,

        /// <summary>The series are stacked.</summary>
        Stack,

        /// <summary>The series are stacked up to 100%.</summary>
        Stack100
    }

    /// <summary>
    /// How axis labels that do not fit are handled.
    /// </summary>
    public enum AxisLabelFitMode
    {
        /// <summary>Labels are shown as they are.</summary>
        None,

        /// <summary>Labels are rotated.</summary>
        Rotate
    }

    /// <summary>
    /// How the last label of an axis is shown.
    /// </summary>
    public enum AxisLastLabelVisibility
    {
        /// <summary>The label is clipped to the chart.</summary>
        Clip
    }

    /// <summary>
    /// Where a vertical axis stands.
    /// </summary>
    public enum AxisHorizontalLocation
    {
        /// <summary>On the left of the plot area (the usual place).</summary>
        Left,

        /// <summary>On the right of the plot area.</summary>
        Right
    }

    /// <summary>
    /// Where a horizontal axis stands.
    /// </summary>
    public enum AxisVerticalLocation
    {
        /// <summary>Below the plot area (the usual place).</summary>
        Bottom,

        /// <summary>Above the plot area.</summary>
        Top
    }
}
