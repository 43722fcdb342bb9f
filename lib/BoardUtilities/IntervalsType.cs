using System;

namespace BoardUtilities
{
    public enum IntervalsType
    {
        Month,
        Year,
        Quarter,
        Week,
        Day,
    }
}
