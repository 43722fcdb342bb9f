// Stand-in for the Infragistics WPF 12.1 chart enumerations that BoardToolbox uses, written from its
// calls. ChartType holds every name the product's code and switches use.
namespace Infragistics.Windows.Chart
{
    /// <summary>Which axis of a chart.</summary>
    public enum AxisType
    {
        /// <summary>The primary horizontal axis.</summary>
        PrimaryX,

        /// <summary>The primary vertical axis.</summary>
        PrimaryY,

        /// <summary>The secondary horizontal axis.</summary>
        SecondaryX,

        /// <summary>The secondary vertical axis.</summary>
        SecondaryY
    }

    /// <summary>How a series is drawn.</summary>
    public enum ChartType
    {
        /// <summary>Vertical columns.</summary>
        Column,

        /// <summary>Horizontal bars.</summary>
        Bar,

        /// <summary>A line.</summary>
        Line,

        /// <summary>A filled area.</summary>
        Area,

        /// <summary>A pie.</summary>
        Pie,

        /// <summary>A pie with its slices pulled apart.</summary>
        PieExploded,

        /// <summary>A ring.</summary>
        Doughnut,

        /// <summary>Points.</summary>
        Point,

        /// <summary>Points placed by two values.</summary>
        Scatter,

        /// <summary>Vertical cylinders.</summary>
        Cylinder,

        /// <summary>Horizontal cylinders.</summary>
        CylinderBar,

        /// <summary>Stacked areas.</summary>
        StackedArea,

        /// <summary>Stacked bars.</summary>
        StackedBar,

        /// <summary>Stacked columns.</summary>
        StackedColumn,

        /// <summary>Stacked cylinders.</summary>
        StackedCylinder,

        /// <summary>Stacked horizontal cylinders.</summary>
        StackedCylinderBar,

        /// <summary>Areas stacked to 100%.</summary>
        Stacked100Area,

        /// <summary>Bars stacked to 100%.</summary>
        Stacked100Bar,

        /// <summary>Columns stacked to 100%.</summary>
        Stacked100Column,

        /// <summary>Cylinders stacked to 100%.</summary>
        Stacked100Cylinder,

        /// <summary>Horizontal cylinders stacked to 100%.</summary>
        Stacked100CylinderBar,

        /// <summary>Open-high-low-close marks.</summary>
        Stock,

        /// <summary>Renko bricks.</summary>
        Renko,

        /// <summary>A funnel (the name is spelt as the product spells it).</summary>
        FunnelChent,

        /// <summary>Columns coloured by sign.</summary>
        PositiveNegative,

        /// <summary>Columns between two values.</summary>
        RangeColumn,

        /// <summary>Area chart.</summary>
        AreaChart,

        /// <summary>Areas combined with columns.</summary>
        AreaColumnChart,

        /// <summary>Areas combined with lines.</summary>
        AreaLineChart,

        /// <summary>Bar chart.</summary>
        BarChart,

        /// <summary>Bubble chart.</summary>
        BubbleChart,

        /// <summary>Column chart.</summary>
        ColumnChart,

        /// <summary>Column plot.</summary>
        ColumnPlot,

        /// <summary>Combination chart.</summary>
        ComboChart,

        /// <summary>Doughnut chart.</summary>
        DoughnutChart,

        /// <summary>Gantt chart.</summary>
        GanttChart,

        /// <summary>High-low chart.</summary>
        HiLoChart,

        /// <summary>Horizontal area chart.</summary>
        HorizontalAreaChart,

        /// <summary>Horizontal column plot.</summary>
        HorizontalColumnPlot,

        /// <summary>Horizontal point plot.</summary>
        HorizontalPointPlot,

        /// <summary>Line chart.</summary>
        LineChart,

        /// <summary>Pareto line chart.</summary>
        ParetoLineChart,

        /// <summary>Pie chart.</summary>
        PieChart,

        /// <summary>Point plot.</summary>
        PointPlot,

        /// <summary>Radar chart.</summary>
        RadarChart,

        /// <summary>Scatter chart.</summary>
        ScatterChart,

        /// <summary>Spline area chart.</summary>
        SplineAreaChart,

        /// <summary>Spline chart.</summary>
        SplineChart,

        /// <summary>Stacked area chart.</summary>
        StackAreaChart,

        /// <summary>Stacked areas combined with columns.</summary>
        StackAreaColumnChart,

        /// <summary>Stacked areas combined with lines.</summary>
        StackAreaLineChart,

        /// <summary>Stacked bar chart.</summary>
        StackBarChart,

        /// <summary>Stacked column chart.</summary>
        StackColumnChart,

        /// <summary>Stacked line chart.</summary>
        StackLineChart,

        /// <summary>Stacked lines combined with columns.</summary>
        StackLineColumnChart
    }

    /// <summary>What a chart parameter of a data point sets.</summary>
    public enum ChartParameterType
    {
        /// <summary>The slice is pulled out of the pie, with the given animation.</summary>
        ExplodeAnimation,

        /// <summary>The slice is pulled out while the mouse is over it, with the given animation.</summary>
        ExplodeHoverAnimation
    }

    /// <summary>The unit of a margin.</summary>
    public enum MarginType
    {
        /// <summary>Pixels.</summary>
        Pixel,

        /// <summary>Percent of the chart's size.</summary>
        ScreenPercentage
    }

    /// <summary>The shape of a marker.</summary>
    public enum MarkerType
    {
        /// <summary>No shape chosen. The product names no other shape.</summary>
        None
    }
}
