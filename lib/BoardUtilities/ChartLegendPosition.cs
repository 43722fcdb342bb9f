using System;

namespace BoardUtilities
{
    /// <summary>
    /// Where the legend of a chart is shown; None hides it.
    /// </summary>
    public enum ChartLegendPosition
    {
        Right,
        None,
    }
}
