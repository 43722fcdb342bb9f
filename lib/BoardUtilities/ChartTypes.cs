using System;

namespace BoardUtilities
{
    /// <summary>
    /// Families of charts. Each family stands under more than one name (the configuration panel
    /// names them one way, the chart and its axes another); the names of a family are one value.
    /// </summary>
    public enum ChartTypes
    {
        /// <summary>
        /// Series on two axes (bars, lines, ranges, waterfalls); the default family.
        /// </summary>
        Cartesian,
        Pie,
        Radar,
        None,
        /// <summary>
        /// The cartesian family under its longer name: the same value as <see cref="Cartesian"/>.
        /// </summary>
        CartesianChart = Cartesian,
        /// <summary>
        /// The pie family under its longer name: the same value as <see cref="Pie"/>.
        /// </summary>
        CategoricalChartPieSeries = Pie,
        /// <summary>
        /// The radar family under its polar names: the same value as <see cref="Radar"/>.
        /// </summary>
        PolarChart = Radar,
        Polar = Radar,
    }
}
