using System;

namespace BoardUtilities
{
    /// <summary>
    /// Families of charts.
    /// </summary>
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
