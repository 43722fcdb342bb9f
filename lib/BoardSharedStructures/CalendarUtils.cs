using System;
using System.Collections.Generic;
using System.Globalization;
using BoardUtilities;

namespace BoardSharedStructures
{
    /// <summary>
    /// Week arithmetic of the time entities and the indexes of those entities in a database.
    /// Weeks are counted from week 1 of a "week year", the year whose first week is chosen by a
    /// <see cref="CalendarWeekRule"/>; days before it belong to the last week of the previous
    /// week year. Week codes are written "yyyyww".
    /// </summary>
    public static class CalendarUtils
    {
        /// <summary>
        /// Index of the year entity.
        /// </summary>
        public const int YearEntityIdx = 6;

        /// <summary>
        /// Index of the quarter entity (codes "yyyyq").
        /// </summary>
        public const int QuarterEntityIdx = 5;

        /// <summary>
        /// Index of the month entity (codes "yyyymm").
        /// </summary>
        public const int MonthEntityIdx = 4;

        /// <summary>
        /// Index of the week entity (codes "yyyyww").
        /// </summary>
        public const int WeekEntityIdx = 8;

        /// <summary>
        /// Index of the day entity (codes "yyyymmdd").
        /// </summary>
        public const int DayEntityIdx = 7;

        /// <summary>
        /// The week rules by the code a database's time settings store them with.
        /// </summary>
        public static readonly Dictionary<int, CalendarWeekRule> WeekRulesMap = new Dictionary<int, CalendarWeekRule>
        {
            { (int)CalendarWeekRule.FirstDay, CalendarWeekRule.FirstDay },
            { (int)CalendarWeekRule.FirstFullWeek, CalendarWeekRule.FirstFullWeek },
            { (int)CalendarWeekRule.FirstFourDayWeek, CalendarWeekRule.FirstFourDayWeek },
        };

        /// <summary>
        /// The seven days of the week that holds the date, from its first day on.
        /// </summary>
        public static List<DateTime> GetWeekDaysFromDay(DateTime date, DayOfWeek firstDayOfWeek)
        {
            DateTime start = GetWeekStart(date.Date, firstDayOfWeek);
            var days = new List<DateTime>(7);
            for (int i = 0; i < 7; i++)
            {
                days.Add(start.AddDays(i));
            }
            return days;
        }

        /// <summary>
        /// The code ("yyyyww") of the week that holds the date.
        /// </summary>
        public static string GetWeekCodeFromDay(DateTime date, CalendarWeekRule rule, DayOfWeek firstDayOfWeek)
        {
            int weekYear;
            int week = GetWeek(date, rule, firstDayOfWeek, out weekYear);
            return weekYear.ToString("0000", CultureInfo.InvariantCulture) + week.ToString("00", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The first day of a week of a week year.
        /// </summary>
        public static DateTime FirstDateOfWeek2(int year, int weekNum, CalendarWeekRule rule, DayOfWeek firstDayOfWeek)
        {
            return WeekProperties.GetFirstDayOfFirstWeek(year, rule, firstDayOfWeek).AddDays(7 * (weekNum - 1));
        }

        /// <summary>
        /// The number of the week that holds the date; with Monday and
        /// <see cref="CalendarWeekRule.FirstFourDayWeek"/> it is the ISO 8601 week number.
        /// </summary>
        public static int GetIso8601WeekOfYear(DateTime date, CalendarWeekRule rule, DayOfWeek firstDayOfWeek)
        {
            int weekYear;
            return GetWeek(date, rule, firstDayOfWeek, out weekYear);
        }

        private static int GetWeek(DateTime date, CalendarWeekRule rule, DayOfWeek firstDayOfWeek, out int weekYear)
        {
            DateTime day = date.Date;
            weekYear = day.Year;
            DateTime firstDay = WeekProperties.GetFirstDayOfFirstWeek(weekYear, rule, firstDayOfWeek);
            if (day < firstDay)
            {
                weekYear--;
                firstDay = WeekProperties.GetFirstDayOfFirstWeek(weekYear, rule, firstDayOfWeek);
            }
            else if (weekYear < DateTime.MaxValue.Year)
            {
                DateTime nextFirstDay = WeekProperties.GetFirstDayOfFirstWeek(weekYear + 1, rule, firstDayOfWeek);
                if (day >= nextFirstDay)
                {
                    weekYear++;
                    firstDay = nextFirstDay;
                }
            }
            return (int)((day - firstDay).TotalDays / 7) + 1;
        }

        private static DateTime GetWeekStart(DateTime day, DayOfWeek firstDayOfWeek)
        {
            int daysBack = ((int)day.DayOfWeek - (int)firstDayOfWeek + 7) % 7;
            return day.AddDays(-daysBack);
        }
    }
}
