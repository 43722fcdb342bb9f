using System;
using System.Collections;
using System.Globalization;

namespace BoardUILibrary
{
    /// <summary>
    /// Sorts the cells of a date column by date rather than by their text. Values that are not
    /// dates come after the dates, in text order.
    /// </summary>
    public class SortTemporalComparer : IComparer
    {
        /// <summary>
        /// Compares two cell values by the dates they hold.
        /// </summary>
        public int Compare(object x, object y)
        {
            DateTime dateX, dateY;
            bool isDateX = TryGetDate(x, out dateX);
            bool isDateY = TryGetDate(y, out dateY);

            if (isDateX && isDateY)
                return dateX.CompareTo(dateY);
            if (isDateX)
                return -1;
            if (isDateY)
                return 1;
            return string.Compare(Convert.ToString(x, CultureInfo.CurrentCulture), Convert.ToString(y, CultureInfo.CurrentCulture), StringComparison.CurrentCulture);
        }

        private static bool TryGetDate(object value, out DateTime date)
        {
            if (value is DateTime)
            {
                date = (DateTime)value;
                return true;
            }

            var text = value as string;
            if (!string.IsNullOrEmpty(text))
            {
                if (DateTime.TryParse(text, CultureInfo.CurrentCulture, DateTimeStyles.None, out date))
                    return true;
                if (DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
                    return true;
            }

            date = DateTime.MinValue;
            return false;
        }
    }
}
