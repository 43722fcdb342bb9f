using System;

namespace BoardSharedStructures
{
    /// <summary>
    /// The column kinds that <see cref="IBoardDataViewValue.GetColumnTypeEnum"/> codes stand for,
    /// as <see cref="ColumnTypeEnum"/> values.
    /// </summary>
    public static class ColumnType
    {
        /// <summary>
        /// A column of numeric values.
        /// </summary>
        public const int Values = (int)ColumnTypeEnum.Number;

        /// <summary>
        /// A column of values typed in by the user (text).
        /// </summary>
        public const int UserInput = (int)ColumnTypeEnum.Text;
    }
}
