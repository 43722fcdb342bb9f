using System;

namespace BoardSharedStructures
{
    /// <summary>
    /// How a row format applies to the rows and groups of a grid.
    /// </summary>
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
