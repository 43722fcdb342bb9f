using System;

namespace BoardUtilities
{
    /// <summary>
    /// How a screen adapts its controls to the size of the window.
    /// </summary>
    public enum AdjustRatioStrategy
    {
        None,
        UseScreenDimensions,
        Resize,
    }
}
