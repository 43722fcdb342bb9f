using System;

namespace BoardSilverlightSharedStructures
{
    public enum SeriesTypes
    {
        Waterfall,
        Pie,
        Bar,
        BoxAndWhisker,
        ScatterPoint,
        Line,
        StackedBars,
        Bars,
        HighLowRange,
        PieType,
        DoughNut,
        Polar,
        None,
    }
}
