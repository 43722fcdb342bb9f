using System;

namespace BoardSharedStructures
{
    public enum DrillToScreenMode
    {
        OnScreen,
    }
}
