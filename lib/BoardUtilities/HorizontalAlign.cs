using System;

namespace BoardUtilities
{
    /// <summary>
    /// Horizontal alignment.
    /// </summary>
    public enum HorizontalAlign
    {
        Left,
        Center,
        Right,
    }
}
