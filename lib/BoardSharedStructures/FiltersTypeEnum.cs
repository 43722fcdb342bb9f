using System;

namespace BoardSharedStructures
{
    public enum FiltersTypeEnum
    {
        Element,
    }
}
