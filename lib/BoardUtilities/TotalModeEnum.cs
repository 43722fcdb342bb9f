using System;

namespace BoardUtilities
{
    /// <summary>
    /// How a total is computed and edited.
    /// </summary>
    public enum TotalModeEnum
    {
        NoEdit,
        LinkedToTopMost,
        Sum,
        Max,
    }
}
