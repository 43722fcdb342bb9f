using System;

namespace BoardUtilities
{
    public enum BorderType
    {
        None,
        AsHeader,
        Normal,
        CustomBorders,
        VerticalOnly,
    }
}
