using System;

namespace BoardUtilities
{
    public enum AxisType
    {
        PrimaryX,
        SecondaryX,
    }
}
