using System;

namespace BoardUtilities
{
    public enum PriorityEnum
    {
        Secondary,
    }
}
