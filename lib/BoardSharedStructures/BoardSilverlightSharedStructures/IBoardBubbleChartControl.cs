using System;

namespace BoardSilverlightSharedStructures
{
    public interface IBoardBubbleChartControl
    {
    }
}
