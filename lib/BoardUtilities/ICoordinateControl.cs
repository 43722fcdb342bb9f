using System;

namespace BoardUtilities
{
    /// <summary>
    /// Marks a surface that places its children by coordinates.
    /// </summary>
    public interface ICoordinateControl
    {
    }
}
