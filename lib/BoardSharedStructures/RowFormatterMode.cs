using System;

namespace BoardSharedStructures
{
    public enum RowFormatterMode
    {
        NONE_ROW,
        GROUP_ROW,
        GroupBy,
        Row,
        RowAndGroupBy,
        ByColsWithInterleafOff,
        ByColGroups,
        NormalMode,
        ByRowsWithStandardInterleaf,
        ByGroups,
        GroupHeadersAtBottom,
        GroupHeadersAtTop,
    }
}
