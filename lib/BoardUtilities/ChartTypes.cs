using System;

namespace BoardUtilities
{
    public enum ChartTypes
    {
        Pie,
        CartesianChart,
        Cartesian,
        CategoricalChartPieSeries,
        PolarChart,
        Polar,
        Radar,
        None,
    }
}
