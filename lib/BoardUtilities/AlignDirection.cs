using System;

namespace BoardUtilities
{
    /// <summary>
    /// Direction in which items are laid out or aligned.
    /// </summary>
    public enum AlignDirection
    {
        Horizontal,
        Columns,
        Vertical,
        Left,
        V,
        H,
        Vertically,
        Horizontally,
        Rows,
        vertical,
        ByRow,
        VerticalBiDirectional,
    }
}
