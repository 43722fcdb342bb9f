using System;

namespace BoardUtilities
{
    public class BoardIntervalTime
    {
    }
}
