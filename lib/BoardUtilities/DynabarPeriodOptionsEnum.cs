using System;

namespace BoardUtilities
{
    public enum DynabarPeriodOptionsEnum
    {
        AllPeriods,
    }
}
