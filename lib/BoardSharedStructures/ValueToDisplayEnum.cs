using System;

namespace BoardSharedStructures
{
    /// <summary>
    /// Where a value control takes the value it shows or acts on.
    /// </summary>
    public enum ValueToDisplayEnum
    {
        LayoutParameterCube,
        ValueCube,
        VisibilityType,
        OpacityType,
        EnabledType,
        LayoutValue,
        None,
    }
}
