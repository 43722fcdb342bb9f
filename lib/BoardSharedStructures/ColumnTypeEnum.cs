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
        EntityRelationship,
        File,
        Note,
        PartialNumber,
        BinaryHeader,
        BLOB,
        Boolean,
        Categorical,
        DateTime,
        Icon,
        Logic,
        Multi,
        Normal,
        Picture,
        /// <summary>
        /// A number column, under the name some readers use: the same type as <see cref="Number"/>.
        /// </summary>
        Double = Number,
        /// <summary>
        /// A text column, under the name some readers use: the same type as <see cref="Text"/>.
        /// </summary>
        String = Text,
    }
}
