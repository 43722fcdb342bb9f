using System;

namespace BoardUtilities
{
    public enum ChartLegendPosition
    {
        Right,
    }
}
