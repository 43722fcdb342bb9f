using System;

namespace BoardUtilities
{
    /// <summary>
    /// Parts of a chart.
    /// </summary>
    public enum NewChartPart
    {
        ChartUI,
        Legend,
        Title,
    }
}
