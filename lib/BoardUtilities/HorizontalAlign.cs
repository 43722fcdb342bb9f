using System;

namespace BoardUtilities
{
    public enum HorizontalAlign
    {
        Left,
        Center,
        Right,
    }
}
