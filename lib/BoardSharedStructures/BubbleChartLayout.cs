using System;

namespace BoardSharedStructures
{
    public class BubbleChartLayout
    {
    }
}
