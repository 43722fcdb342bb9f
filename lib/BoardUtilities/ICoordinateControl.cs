using System;

namespace BoardUtilities
{
    public interface ICoordinateControl
    {
    }
}
