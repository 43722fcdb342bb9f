using System;

namespace BoardUtilities
{
    public enum WaterfallModeType
    {
        Delta,
        Cumulative,
    }
}
