using System;
using System.Collections.Generic;
using System.Globalization;

namespace BoardSharedStructures
{
    /// <summary>
    /// Date helpers of the time selectors.
    /// </summary>
    public static class DateTimeExtensions
    {
        /// <summary>
        /// The time entity that fits a selection from start to end (end excluded): the coarsest
        /// enabled entity whose periods the selection covers exactly (years, quarters, months,
        /// weeks, then days). A selection that fits none is read at the finest enabled entity.
        /// </summary>
        public static int GetEntityIdxForSelection(DateTime start, DateTime end, Dictionary<int, bool> enabledEntities)
        {
            DateTime first = start.Date;
            DateTime last = end.Date;
            bool onDays = start == first && end == last && last > first;
            if (onDays)
            {
                if (IsEnabled(enabledEntities, CalendarUtils.YearEntityIdx) && first.Month == 1 && first.Day == 1 && last.Month == 1 && last.Day == 1)
                {
                    return CalendarUtils.YearEntityIdx;
                }
                bool monthEdges = first.Day == 1 && last.Day == 1;
                if (IsEnabled(enabledEntities, CalendarUtils.QuarterEntityIdx) && monthEdges && (first.Month - 1) % 3 == 0 && (last.Month - 1) % 3 == 0)
                {
                    return CalendarUtils.QuarterEntityIdx;
                }
                if (IsEnabled(enabledEntities, CalendarUtils.MonthEntityIdx) && monthEdges)
                {
                    return CalendarUtils.MonthEntityIdx;
                }
                if (IsEnabled(enabledEntities, CalendarUtils.WeekEntityIdx) && (int)(last - first).TotalDays % 7 == 0)
                {
                    return CalendarUtils.WeekEntityIdx;
                }
            }
            int[] finestFirst =
            {
                CalendarUtils.DayEntityIdx, CalendarUtils.WeekEntityIdx, CalendarUtils.MonthEntityIdx,
                CalendarUtils.QuarterEntityIdx, CalendarUtils.YearEntityIdx
            };
            foreach (int entityIdx in finestFirst)
            {
                if (IsEnabled(enabledEntities, entityIdx))
                {
                    return entityIdx;
                }
            }
            return CalendarUtils.YearEntityIdx;
        }

        private static bool IsEnabled(Dictionary<int, bool> enabledEntities, int entityIdx)
        {
            bool enabled;
            return enabledEntities != null && enabledEntities.TryGetValue(entityIdx, out enabled) && enabled;
        }

        /// <summary>
        /// The day a day code ("yyyymmdd", the code of the members of the day entity) stands for;
        /// null when the text is not such a code.
        /// </summary>
        public static DateTime? ParseDateTimeCode(this string code)
        {
            DateTime day;
            if (code != null && DateTime.TryParseExact(code.Trim(), "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out day))
            {
                return day;
            }
            return null;
        }
    }
}
