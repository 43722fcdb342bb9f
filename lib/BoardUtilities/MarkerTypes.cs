using System;

namespace BoardUtilities
{
    /// <summary>
    /// Shapes of chart markers.
    /// </summary>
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
