using System;
using System.ComponentModel;

namespace BoardSilverlightSharedStructures
{
    /// <summary>
    /// The kinds of series a chart can draw. The category names the chart type that can show
    /// the series, the board string the chart series class that draws it. Bar comes first: it is
    /// the series type of a chart whose settings name none, as the chart's own default says.
    /// </summary>
    public enum SeriesTypes
    {
        [Description("Bar"), Category("Cartesian"), BoardString("Telerik.Windows.Controls.ChartView.BarSeries")]
        Bar,
        [Description("Waterfall"), Category("Cartesian"), BoardString("Telerik.Windows.Controls.ChartView.BarSeries")]
        Waterfall,
        [Description("Pie"), Category("Pie"), BoardString("Telerik.Windows.Controls.ChartView.PieSeries")]
        Pie,
        [Description("Box and whisker"), Category("Cartesian"), BoardString("Telerik.Windows.Controls.ChartView.BoxPlotSeries")]
        BoxAndWhisker,
        [Description("Scatter point"), Category("Radar"), BoardString("Telerik.Windows.Controls.ChartView.RadarPointSeries")]
        ScatterPoint,
        [Description("Line"), Category("Cartesian"), BoardString("Telerik.Windows.Controls.ChartView.LineSeries")]
        Line,
        [Description("Stacked bars"), Category("Cartesian"), BoardString("Telerik.Windows.Controls.ChartView.BarSeries")]
        StackedBars,
        [Description("Bars"), Category("Cartesian"), BoardString("Telerik.Windows.Controls.ChartView.BarSeries")]
        Bars,
        [Description("High-low range"), Category("Cartesian"), BoardString("Telerik.Windows.Controls.ChartView.RangeBarSeries")]
        HighLowRange,
        [Description("Pie"), Category("Pie"), BoardString("Telerik.Windows.Controls.ChartView.PieSeries")]
        PieType,
        [Description("Doughnut"), Category("Pie"), BoardString("Telerik.Windows.Controls.ChartView.DoughnutSeries")]
        DoughNut,
        [Description("Polar line"), Category("Radar"), BoardString("Telerik.Windows.Controls.ChartView.RadarLineSeries")]
        Polar,
        [Description("None")]
        None,
    }
}
