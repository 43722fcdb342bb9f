using System;

namespace BoardUtilities
{
    public class BLOBType
    {
    }
}
