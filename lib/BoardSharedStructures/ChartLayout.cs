using System;

namespace BoardSharedStructures
{
    public class ChartLayout
    {
    }
}
