using System;

namespace BoardUtilities
{
    /// <summary>
    /// The time settings of a database: which time entities are in use and how weeks are
    /// counted.
    /// </summary>
    [Serializable]
    public class DBManager_TimeProperties
    {
        /// <summary>
        /// Whether the database has a day entity.
        /// </summary>
        public bool ActiveDay { get; set; }

        /// <summary>
        /// Whether the database has a week entity.
        /// </summary>
        public bool ActiveWeek { get; set; }

        /// <summary>
        /// Whether the database has a quarter entity.
        /// </summary>
        public bool ActiveQuarter { get; set; }

        /// <summary>
        /// Code of the rule that decides which week is the first of the year.
        /// </summary>
        public int FirstWeekOfTheYear { get; set; }
    }
}
