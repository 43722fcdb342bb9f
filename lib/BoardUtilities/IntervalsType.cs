using System;

namespace BoardUtilities
{
    /// <summary>
    /// Time intervals, from the coarsest to the finest; the values count up in that order.
    /// </summary>
    public enum IntervalsType
    {
        Year,
        Quarter,
        Month,
        Week,
        Day,
    }
}
