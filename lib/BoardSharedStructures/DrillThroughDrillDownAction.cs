using System;

namespace BoardSharedStructures
{
    public class DrillThroughDrillDownAction
    {
    }
}
