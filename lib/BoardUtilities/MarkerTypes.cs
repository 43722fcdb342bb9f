using System;

namespace BoardUtilities
{
    public enum MarkerTypes
    {
        None,
        Square,
        Diamond,
        Triangle,
        Circle,
        Star,
        Hexagon,
        Ring,
    }
}
