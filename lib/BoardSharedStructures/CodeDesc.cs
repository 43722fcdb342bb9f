using System;

namespace BoardSharedStructures
{
    public enum CodeDesc
    {
        Default,
        Code,
        CodeAndDesc,
        Description,
        Desc,
        CodeAndDescription,
    }
}
