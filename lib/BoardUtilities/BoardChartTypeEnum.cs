/*
 * Names the product's chart types; through BoardChartTypeGrouped.GetAvaiblesChartTypes the chart
 * style picker offers only the twenty from Area to Scatter, leaving out BubbleChart.
 */
using System;

namespace BoardUtilities
{
    /// <summary>
    /// Chart types of the product.
    /// </summary>
    public enum BoardChartTypeEnum
    {
        /// <summary>
        /// Values count up from zero in declaration order, so inserting a member shifts the number
        /// of every member after it.
        /// </summary>
        BarChart,
        ColumnChart,
        DoughnutChart,
        GanttChart,
        HiLoChart,
        LineChart,
        PieChart,
        RadarChart,
        RangeColumn,
        AreaColumnChart,
        AreaLineChart,
        AreaChart,
        StackBarChart,
        StackLineChart,
        Area,
        Areastacked,
        Areastacked100,
        Bar,
        BarStacked,
        BarStacked100,
        /// <summary>
        /// The chart style picker leaves this type out, unlike its neighbours from Area to Scatter.
        /// </summary>
        BubbleChart,
        Column,
        ColumnStacked,
        ColumnStacked100,
        Cylinder,
        CylinderBar,
        CylinderBarStacked,
        CylinderBarStacked100,
        CylinderStacked,
        CylinderStacked100,
        Doughnut,
        Line,
        Pie,
        Point,
        Scatter,
        StackAreaChart,
        StackAreaColumnChart,
        StackAreaLineChart,
        StackColumnChart,
        StackLineColumnChart,
    }
}
