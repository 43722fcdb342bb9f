/*
 * Mirrors a column-type enum member by member: each value is defined as the integer of the
 * same-named ColumnTypeEnum member. A column type therefore passes between the two enums by a
 * plain cast. DataCellColAttribute carries it in the ColumnType field of a compressed table's
 * column.
 */
using System;

namespace BoardSharedStructures
{
    /// <summary>
    /// The data type of a column of a compressed table; the values are those of
    /// <see cref="ColumnTypeEnum"/>.
    /// </summary>
    public enum DataCellColumnTypeEnum
    {
        /// <summary>
        /// Each value is read from ColumnTypeEnum, so a member added here needs a member of the
        /// same name there, or this enum does not compile.
        /// </summary>
        Binary = (int)ColumnTypeEnum.Binary,
        Date = (int)ColumnTypeEnum.Date,
        Number = (int)ColumnTypeEnum.Number,
        Text = (int)ColumnTypeEnum.Text,
        CubeData = (int)ColumnTypeEnum.CubeData,
        CaptionColumns = (int)ColumnTypeEnum.CaptionColumns,
        Actual = (int)ColumnTypeEnum.Actual,
        String = (int)ColumnTypeEnum.String,
        EntityRelationship = (int)ColumnTypeEnum.EntityRelationship,
        File = (int)ColumnTypeEnum.File,
        Note = (int)ColumnTypeEnum.Note,
        PartialNumber = (int)ColumnTypeEnum.PartialNumber,
        BinaryHeader = (int)ColumnTypeEnum.BinaryHeader,
        BLOB = (int)ColumnTypeEnum.BLOB,
        Boolean = (int)ColumnTypeEnum.Boolean,
        Categorical = (int)ColumnTypeEnum.Categorical,
        DateTime = (int)ColumnTypeEnum.DateTime,
        Double = (int)ColumnTypeEnum.Double,
        Icon = (int)ColumnTypeEnum.Icon,
        Logic = (int)ColumnTypeEnum.Logic,
        Multi = (int)ColumnTypeEnum.Multi,
        Normal = (int)ColumnTypeEnum.Normal,
        Picture = (int)ColumnTypeEnum.Picture,
    }
}
