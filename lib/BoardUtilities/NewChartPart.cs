using System;

namespace BoardUtilities
{
    public enum NewChartPart
    {
        ChartUI,
        Legend,
        Title,
    }
}
