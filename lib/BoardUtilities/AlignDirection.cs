using System;

namespace BoardUtilities
{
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
