using System;

namespace BoardSharedStructures
{
    public class HeatmapLayout
    {
    }
}
