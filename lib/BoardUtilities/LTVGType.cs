using System;

namespace BoardUtilities
{
    public enum LTVGType
    {
        TOTAL,
        TOTAL_TTLCOLUMNS,
    }
}
