using System;
using System.Collections.Generic;
using System.Globalization;
using BoardClientLibrary.ToolboxControls.Dataview;
using BoardSharedStructures;

namespace BoardToolbox.Controls.DXGrid
{
    /// <summary>
    /// Orders the groups of a grouped grid column by a sorted value column, so that whole groups
    /// move together: each group weighs the sum of the sorted column over the rows of the layout
    /// result that belong to it.
    /// </summary>
    public static class DXGroupSorter
    {
        private static readonly object s_CacheLock = new object();
        private static LayoutResponse s_CachedResult;
        private static int s_CachedGroupColumn = -1;
        private static int s_CachedSortColumn = -1;
        private static Dictionary<string, double> s_CachedSums;

        /// <summary>
        /// Compares the group of value1 with the group of value2 (two cells of the grouped column)
        /// by the sum of column sortColumnPosition over each group's rows of the result. Cells of
        /// one group compare equal, so the group is never split. Equal sums fall back to the
        /// group values themselves. A descending sort turns the order of the sums round; empty
        /// groups stay last either way. Cells that do not point into the result's values compare
        /// as their own values.
        /// </summary>
        public static int SortGroups(Layout layout, LayoutResponse result, BoardDataViewValue value1, BoardDataViewValue value2, bool ascending, int sortColumnPosition)
        {
            if (value1 == null || value2 == null || result == null || result.Values == null
                || !PointsIntoValues(result, value1) || !PointsIntoValues(result, value2)
                || value1.ColumnPosition != value2.ColumnPosition
                || sortColumnPosition < 0 || sortColumnPosition >= result.Values.GetLength(1))
            {
                return SortStringComparer.CompareValues(value1, value2, CompareMode.Text, ascending);
            }

            var key1 = GroupKey(result, value1.RowPosition, value1.ColumnPosition);
            var key2 = GroupKey(result, value2.RowPosition, value2.ColumnPosition);
            if (key1 == key2)
            {
                return 0;
            }

            var sums = GetGroupSums(result, value1.ColumnPosition, sortColumnPosition);
            var bySum = sums[key1].CompareTo(sums[key2]);
            if (bySum != 0)
            {
                return ascending ? bySum : -bySum;
            }
            return SortStringComparer.CompareValues(value1, value2, CompareMode.Text, ascending);
        }

        private static bool PointsIntoValues(LayoutResponse result, BoardDataViewValue value)
        {
            return value.RowPosition >= 0 && value.RowPosition < result.Values.GetLength(0)
                && value.ColumnPosition >= 0 && value.ColumnPosition < result.Values.GetLength(1);
        }

        private static string GroupKey(LayoutResponse result, int row, int column)
        {
            return Convert.ToString(result.Values[row, column], CultureInfo.InvariantCulture) ?? string.Empty;
        }

        /// <summary>
        /// The sums of every group of the result, worked out once for a result and pair of columns
        /// and kept while the grid sorts.
        /// </summary>
        private static Dictionary<string, double> GetGroupSums(LayoutResponse result, int groupColumn, int sortColumn)
        {
            lock (s_CacheLock)
            {
                if (ReferenceEquals(s_CachedResult, result) && s_CachedGroupColumn == groupColumn && s_CachedSortColumn == sortColumn)
                {
                    return s_CachedSums;
                }

                var sums = new Dictionary<string, double>();
                for (var row = 0; row < result.Values.GetLength(0); row++)
                {
                    var key = GroupKey(result, row, groupColumn);
                    double sum;
                    sums.TryGetValue(key, out sum);
                    sums[key] = sum + ToNumber(result.Values[row, sortColumn]);
                }

                s_CachedResult = result;
                s_CachedGroupColumn = groupColumn;
                s_CachedSortColumn = sortColumn;
                s_CachedSums = sums;
                return sums;
            }
        }

        private static double ToNumber(object value)
        {
            if (value == null || value is string || value is DateTime || !(value is IConvertible))
            {
                return 0d;
            }
            try
            {
                var number = Convert.ToDouble(value, CultureInfo.InvariantCulture);
                return double.IsNaN(number) || double.IsInfinity(number) ? 0d : number;
            }
            catch (FormatException)
            {
                return 0d;
            }
            catch (InvalidCastException)
            {
                return 0d;
            }
        }
    }
}
