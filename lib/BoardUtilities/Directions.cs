using System;

namespace BoardUtilities
{
    /// <summary>
    /// The four directions.
    /// </summary>
    public enum Directions
    {
        Left,
        Right,
        Up,
        Down,
    }
}
