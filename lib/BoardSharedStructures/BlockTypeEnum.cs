using System;

namespace BoardSharedStructures
{
    /// <summary>
    /// The kinds of block.
    /// </summary>
    public enum BlockTypeEnum
    {
        INFOCUBE,
        ENTITY,
        ALGO,
    }
}
