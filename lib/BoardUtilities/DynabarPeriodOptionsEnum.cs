using System;

namespace BoardUtilities
{
    /// <summary>
    /// Periods a pager offers.
    /// </summary>
    public enum DynabarPeriodOptionsEnum
    {
        AllPeriods,
    }
}
