using System;

namespace BoardSharedStructures
{
    public class HeatMapLabelInfo
    {
    }
}
