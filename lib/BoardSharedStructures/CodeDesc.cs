using System;

namespace BoardSharedStructures
{
    /// <summary>
    /// Whether members are shown by code, description or both.
    /// </summary>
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
