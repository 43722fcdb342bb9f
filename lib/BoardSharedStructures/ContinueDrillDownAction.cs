using System;

namespace BoardSharedStructures
{
    public class ContinueDrillDownAction
    {
    }
}
