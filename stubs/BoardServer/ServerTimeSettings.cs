// Stands in for the BI server: a plain in-process stand-in that the client library calls; it
// holds a small in-memory data dictionary and answers each request from it. It is not a BI engine.
using System;
using System.Globalization;

namespace BoardServer
{
    /// <summary>
    /// The calendar of a database: which time levels it has and how weeks are counted.
    /// </summary>
    public class ServerTimeSettings
    {
        /// <summary>
        /// Creates the settings of a database with days, months and years.
        /// </summary>
        public ServerTimeSettings()
        {
            ActiveDay = true;
            FirstWeekOfTheYear = CalendarWeekRule.FirstFourDayWeek;
        }

        /// <summary>
        /// Gets or sets whether the database has the day level.
        /// </summary>
        public bool ActiveDay { get; set; }

        /// <summary>
        /// Gets or sets whether the database has the week level.
        /// </summary>
        public bool ActiveWeek { get; set; }

        /// <summary>
        /// Gets or sets whether the database has the quarter level.
        /// </summary>
        public bool ActiveQuarter { get; set; }

        /// <summary>
        /// Gets or sets the rule that decides the first week of a year.
        /// </summary>
        public CalendarWeekRule FirstWeekOfTheYear { get; set; }
    }
}
