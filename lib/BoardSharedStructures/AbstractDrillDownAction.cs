using System;

namespace BoardSharedStructures
{
    public class AbstractDrillDownAction
    {
    }
}
