using System;

namespace BoardUtilities
{
    /// <summary>
    /// Colour themes of charts; each gives the two colours the series colours run between.
    /// </summary>
    public enum Theme
    {
        Default,
        None,
        Aquarius,
        LucidDream,
        Luminol,
        Nautilus,
        Neon,
        Peach,
        Pumpkin,
        RedPlanet,
        RoyaleVelvet,
        ThemePark,
    }
}
