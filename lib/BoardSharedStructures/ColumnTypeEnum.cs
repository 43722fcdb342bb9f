using System;

namespace BoardSharedStructures
{
    /// <summary>
    /// The type of the values of a result column.
    /// </summary>
    public enum ColumnTypeEnum
    {
        Binary,
        Date,
        Number,
        Text,
        CubeData,
        CaptionColumns,
        Actual,
        String,
        EntityRelationship,
        File,
        Note,
        PartialNumber,
        BinaryHeader,
        BLOB,
        Boolean,
        Categorical,
        DateTime,
        Double,
        Icon,
        Logic,
        Multi,
        Normal,
        Picture,
    }
}
