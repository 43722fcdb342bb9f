using System;

namespace BoardSharedStructures
{
    public class DrillDownHashtable
    {
    }
}
