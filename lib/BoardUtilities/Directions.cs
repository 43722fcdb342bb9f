using System;

namespace BoardUtilities
{
    public enum Directions
    {
        Left,
        Right,
        Up,
        Down,
    }
}
