using System;

namespace BoardSharedStructures
{
    public enum BlockTypeEnum
    {
        INFOCUBE,
        ENTITY,
        ALGO,
    }
}
