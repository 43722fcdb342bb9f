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
        Column,
        ColumnGroup,
        FullRowFormatting,
        Group,
        GroupElementCOR,
        GroupHeadersAtNewColumn,
        GroupHeadersAtSameColumn,
        RowElementIDX,
        TargetRow,
    }
}
