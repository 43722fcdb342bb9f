using System;

namespace BoardUtilities
{
    public enum AdjustRatioStrategy
    {
        None,
        UseScreenDimensions,
        Resize,
    }
}
