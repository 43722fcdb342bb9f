using System;

namespace BoardUtilities
{
    public class MarkerType
    {
    }
}
