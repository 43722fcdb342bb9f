using System;

namespace BoardSharedStructures
{
    public class HeatMapCellDataPoint
    {
    }
}
