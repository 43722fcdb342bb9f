using System;
using System.Collections;
using System.Globalization;
using BoardClientLibrary.ToolboxControls.Dataview;

namespace BoardSharedStructures
{
    /// <summary>
    /// Sorts the cells of a grid column: by number for numeric columns, otherwise by the text
    /// shown. Empty cells come last.
    /// </summary>
    public class SortStringComparer : IComparer
    {
        private readonly bool _numeric;

        /// <summary>
        /// Creates the comparer of a numeric or a text column.
        /// </summary>
        public SortStringComparer(bool numeric)
        {
            _numeric = numeric;
        }

        /// <summary>
        /// Compares two cells (or plain values) in ascending order.
        /// </summary>
        public int Compare(object x, object y)
        {
            var value1 = x as BoardDataViewValue;
            var value2 = y as BoardDataViewValue;
            if (value1 != null || value2 != null || x == null || y == null)
            {
                return CompareValues(value1, value2, _numeric ? CompareMode.Number : CompareMode.Text, true);
            }
            return _numeric ? CompareNumbers(ToNumber(x), ToNumber(y)) : CompareTexts(x.ToString(), y.ToString());
        }

        /// <summary>
        /// Compares two cells by the given mode: numbers by value, dates by date, anything else by
        /// the text shown (ignoring case). Empty cells come after the others in both directions,
        /// so for a descending sort, which reverses the result, their order is reversed here.
        /// </summary>
        public static int CompareValues(BoardDataViewValue value1, BoardDataViewValue value2, CompareMode mode, bool ascending)
        {
            bool empty1 = IsEmpty(value1);
            bool empty2 = IsEmpty(value2);
            if (empty1 || empty2)
            {
                if (empty1 && empty2)
                {
                    return 0;
                }
                int emptyLast = empty1 ? 1 : -1;
                return ascending ? emptyLast : -emptyLast;
            }
            switch (mode)
            {
                case CompareMode.Number:
                    return CompareNumbers(value1.GetNumericValue(), value2.GetNumericValue());
                case CompareMode.Date:
                    DateTime date1;
                    DateTime date2;
                    if (TryGetDate(value1, out date1) && TryGetDate(value2, out date2))
                    {
                        return date1.CompareTo(date2);
                    }
                    return CompareTexts(value1.GetFormattedValue(), value2.GetFormattedValue());
                default:
                    return CompareTexts(value1.GetFormattedValue(), value2.GetFormattedValue());
            }
        }

        private static bool IsEmpty(BoardDataViewValue value)
        {
            return value == null || (value.OriginalValue == null && string.IsNullOrEmpty(value.FormattedValue))
                || (value.OriginalValue is string && ((string)value.OriginalValue).Length == 0 && string.IsNullOrEmpty(value.FormattedValue));
        }

        private static bool TryGetDate(BoardDataViewValue value, out DateTime date)
        {
            if (value.OriginalValue is DateTime)
            {
                date = (DateTime)value.OriginalValue;
                return true;
            }
            string text = value.OriginalValue == null ? value.GetFormattedValue() : value.OriginalValue.ToString();
            return DateTime.TryParse(text, CultureInfo.CurrentCulture, DateTimeStyles.None, out date)
                || DateTime.TryParseExact(text, new[] { "yyyyMMdd", "yyyyMM", "yyyy" }, CultureInfo.InvariantCulture, DateTimeStyles.None, out date);
        }

        private static double ToNumber(object value)
        {
            if (value is IConvertible && !(value is string))
            {
                try
                {
                    return Convert.ToDouble(value, CultureInfo.InvariantCulture);
                }
                catch (FormatException)
                {
                    return 0;
                }
                catch (InvalidCastException)
                {
                    return 0;
                }
            }
            double number;
            return value != null && value.ToString().BoardTryParseNumber(out number) ? number : 0;
        }

        private static int CompareNumbers(double number1, double number2)
        {
            return number1.CompareTo(number2);
        }

        private static int CompareTexts(string text1, string text2)
        {
            return string.Compare(text1, text2, StringComparison.CurrentCultureIgnoreCase);
        }
    }
}
