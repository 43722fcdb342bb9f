using System;

namespace BoardSharedStructures
{
    public enum CutIronPrecision
    {
        ApproximatedMatch,
    }
}
