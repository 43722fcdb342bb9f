using System;

namespace BoardUtilities
{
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
