using System;

namespace BoardUtilities
{
    /// <summary>
    /// Which lines of a chart crosshair are shown.
    /// </summary>
    public enum CrosshairVisibilityTypes
    {
        None,
        Horizontal,
        Vertical,
        Both,
    }
}
