using System;

namespace BoardSharedStructures
{
    public class NewChartLayout
    {
    }
}
