using System;
using System.Globalization;

namespace BoardUtilities
{
    /// <summary>
    /// How a time bar handles the week entity. Week codes are written "yyyyww": the year, then
    /// the week number on two digits; which week is the first of the year, and which day starts a
    /// week, are set with <see cref="SetWeekRule"/> and <see cref="SetFirstDayOfWeek"/>.
    /// </summary>
    public class WeekProperties : ITimeBarEntityProperties
    {
        private CalendarWeekRule _weekRule = CalendarWeekRule.FirstFourDayWeek;
        private DayOfWeek _firstDayOfWeek = DayOfWeek.Sunday;

        /// <summary>
        /// Sets the rule that decides which week is the first of the year.
        /// </summary>
        public void SetWeekRule(CalendarWeekRule rule)
        {
            _weekRule = rule;
        }

        /// <summary>
        /// Sets the day on which a week starts.
        /// </summary>
        public void SetFirstDayOfWeek(DayOfWeek day)
        {
            _firstDayOfWeek = day;
        }

        /// <summary>
        /// One week: zooming further would show less than one element.
        /// </summary>
        public TimeSpan GetMinZoomRange()
        {
            return TimeSpan.FromDays(7);
        }

        /// <summary>
        /// One week, the smallest period a week entity can select.
        /// </summary>
        public TimeSpan GetMinSelectionRange()
        {
            return TimeSpan.FromDays(7);
        }

        /// <summary>
        /// Weeks are the finest detail of this entity.
        /// </summary>
        public IntervalsType GetMaxDetail()
        {
            return IntervalsType.Week;
        }

        /// <summary>
        /// The first day of the week written in <paramref name="code"/> ("yyyyww").
        /// </summary>
        public DateTime GetDateTimeForSparkline(string code)
        {
            if (code == null || code.Length < 6)
            {
                throw new FormatException(string.Format(CultureInfo.InvariantCulture, "'{0}' is not a week code (yyyyww).", code));
            }
            int year = int.Parse(code.Substring(0, 4), CultureInfo.InvariantCulture);
            int week = int.Parse(code.Substring(4, 2), CultureInfo.InvariantCulture);
            return GetFirstDayOfFirstWeek(year, _weekRule, _firstDayOfWeek).AddDays(7 * (week - 1));
        }

        /// <summary>
        /// The day on which week 1 of <paramref name="year"/> starts, for weeks that start on
        /// <paramref name="firstDayOfWeek"/> and the first week chosen by <paramref name="rule"/>.
        /// </summary>
        public static DateTime GetFirstDayOfFirstWeek(int year, CalendarWeekRule rule, DayOfWeek firstDayOfWeek)
        {
            DateTime januaryFirst = new DateTime(year, 1, 1);
            int daysBack = ((int)januaryFirst.DayOfWeek - (int)firstDayOfWeek + 7) % 7;
            DateTime weekStart = januaryFirst.AddDays(-daysBack);
            switch (rule)
            {
                case CalendarWeekRule.FirstFullWeek:
                    // Week 1 is the first week that lies wholly in the new year.
                    return daysBack == 0 ? weekStart : weekStart.AddDays(7);
                case CalendarWeekRule.FirstFourDayWeek:
                    // Week 1 is the first week with at least four days in the new year.
                    return daysBack <= 3 ? weekStart : weekStart.AddDays(7);
                default:
                    // Week 1 is the week that holds the 1st of January.
                    return weekStart;
            }
        }
    }
}
