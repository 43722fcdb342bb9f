using System;

namespace BoardUtilities
{
    /// <summary>
    /// How the borders of data view cells are drawn.
    /// </summary>
    public enum BorderType
    {
        None,
        AsHeader,
        Normal,
        CustomBorders,
        VerticalOnly,
    }
}
