using System;

namespace BoardUtilities
{
    /// <summary>
    /// Kind of a data view row or column: total or grand total. The codes are those that a cell
    /// gives for its row or column (the total and grand-total codes of the layout result).
    /// </summary>
    public enum LTVGType
    {
        TOTAL = 1,
        TOTAL_TTLCOLUMNS = 3,
    }
}
