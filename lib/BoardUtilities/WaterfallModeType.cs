using System;

namespace BoardUtilities
{
    /// <summary>
    /// What the bars of a waterfall chart show.
    /// </summary>
    public enum WaterfallModeType
    {
        Delta,
        Cumulative,
    }
}
