using System;

namespace BoardUtilities
{
    public enum TotalModeEnum
    {
        NoEdit,
        LinkedToTopMost,
        Sum,
        Max,
    }
}
