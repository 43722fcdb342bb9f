// Stand-in for Telerik UI for WPF (ChartView): the grids behind the plot area. They hold their
// settings; no lines are drawn.
using System.Windows;
using System.Windows.Controls;

namespace Telerik.Windows.Controls.ChartView
{
    /// <summary>
    /// The grid lines and strip lines of a cartesian chart.
    /// </summary>
    public class CartesianChartGrid : Control
    {
        /// <summary>
        /// Which of the vertical major lines are drawn.
        /// </summary>
        public static readonly DependencyProperty MajorXLinesRenderModeProperty = DependencyProperty.Register(
            "MajorXLinesRenderMode", typeof(GridLineRenderMode), typeof(CartesianChartGrid), new PropertyMetadata(GridLineRenderMode.All));

        /// <summary>
        /// Which of the horizontal major lines are drawn.
        /// </summary>
        public static readonly DependencyProperty MajorYLinesRenderModeProperty = DependencyProperty.Register(
            "MajorYLinesRenderMode", typeof(GridLineRenderMode), typeof(CartesianChartGrid), new PropertyMetadata(GridLineRenderMode.All));

        /// <summary>
        /// In which directions strip lines are drawn.
        /// </summary>
        public static readonly DependencyProperty StripLinesVisibilityProperty = DependencyProperty.Register(
            "StripLinesVisibility", typeof(GridLineVisibility), typeof(CartesianChartGrid), new PropertyMetadata(GridLineVisibility.None));

        /// <summary>
        /// Gets or sets which of the vertical major lines are drawn.
        /// </summary>
        public GridLineRenderMode MajorXLinesRenderMode
        {
            get { return (GridLineRenderMode)GetValue(MajorXLinesRenderModeProperty); }
            set { SetValue(MajorXLinesRenderModeProperty, value); }
        }

        /// <summary>
        /// Gets or sets which of the horizontal major lines are drawn.
        /// </summary>
        public GridLineRenderMode MajorYLinesRenderMode
        {
            get { return (GridLineRenderMode)GetValue(MajorYLinesRenderModeProperty); }
            set { SetValue(MajorYLinesRenderModeProperty, value); }
        }

        /// <summary>
        /// Gets or sets in which directions strip lines are drawn.
        /// </summary>
        public GridLineVisibility StripLinesVisibility
        {
            get { return (GridLineVisibility)GetValue(StripLinesVisibilityProperty); }
            set { SetValue(StripLinesVisibilityProperty, value); }
        }
    }

    /// <summary>
    /// The grid lines of a polar chart.
    /// </summary>
    public class PolarChartGrid : Control
    {
        /// <summary>
        /// Which grid lines are drawn.
        /// </summary>
        public static readonly DependencyProperty GridLineVisibilityProperty = DependencyProperty.Register(
            "GridLineVisibility", typeof(PolarGridLineVisibility), typeof(PolarChartGrid), new PropertyMetadata(PolarGridLineVisibility.Both));

        /// <summary>
        /// Gets or sets which grid lines are drawn.
        /// </summary>
        public PolarGridLineVisibility GridLineVisibility
        {
            get { return (PolarGridLineVisibility)GetValue(GridLineVisibilityProperty); }
            set { SetValue(GridLineVisibilityProperty, value); }
        }
    }
}
