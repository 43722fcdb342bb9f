using System;

namespace BoardSharedStructures
{
    public class DrillDownWindow
    {
    }
}
