using System;

namespace BoardUtilities
{
    /// <summary>
    /// Kind of a data view row or column: total or value.
    /// </summary>
    public enum LTVGType
    {
        TOTAL,
        TOTAL_TTLCOLUMNS,
    }
}
