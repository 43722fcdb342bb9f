using System;

namespace BoardUtilities
{
    public enum BoardChartTypeEnum
    {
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
    }
}
