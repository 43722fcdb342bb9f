using System;

namespace BoardSharedStructures
{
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
