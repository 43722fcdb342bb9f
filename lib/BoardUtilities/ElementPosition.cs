using System;

namespace BoardUtilities
{
    /// <summary>
    /// Position of a part inside a control.
    /// </summary>
    public enum ElementPosition
    {
        TopLeft,
        LeftCenter,
        BottomLeft,
        TopCenter,
        CenterCenter,
        BottomCenter,
        TopRight,
        RightCenter,
        BottomRight,
    }
}
