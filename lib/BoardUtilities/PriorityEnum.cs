using System;

namespace BoardUtilities
{
    /// <summary>
    /// Primary or secondary, for example the axis of a series.
    /// </summary>
    public enum PriorityEnum
    {
        Primary,
        Secondary,
    }
}
