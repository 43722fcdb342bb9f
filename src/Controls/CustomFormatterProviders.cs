/*
 * Supplies culture-aware label formatters for a Telerik time bar at month, week and day level.
 * CustomFormatterProviders builds one client culture from the configured language and holds one
 * shared instance of each provider, and every formatter reads that culture each time it runs. Each
 * provider returns the same static three-entry array for any interval, ordered from the longest
 * text to the shortest, plus an empty span formatter array.
 */
using System;
using System.Globalization;
using BoardClientLibrary;
using BoardSharedStructures;
using BoardUtilities.Globalization;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.TimeBar;

namespace BoardToolbox.Controls
{
    public static class CustomFormatterProviders
    {
        /// <summary>
        /// Created once, on first use of the class, from the language in client settings; a name
        /// CultureInfo cannot resolve makes this initializer throw, and every later access to the
        /// class then fails.
        /// </summary>
        public static readonly CultureInfo ClientLanguage = CultureInfo.CreateSpecificCulture(ClientSettings.Default.Language);

        public static readonly IIntervalFormatterProvider MonthFormatterProvider = new MonthFormatterProvider();
        public static readonly IIntervalFormatterProvider WeekFormatterProvider = new WeekFormatterProvider();
        public static readonly IIntervalFormatterProvider DayFormatterProvider = new DayFormatterProvider();
    }

    public class MonthFormatterProvider : IIntervalFormatterProvider
    {
        /// <summary>
        /// Three levels of detail for one month: full name, abbreviated name, then the month
        /// number. The % prefix makes .NET read the lone M as a custom specifier (3 for March)
        /// instead of the standard month/day pattern.
        /// </summary>
        private static readonly Func<DateTime, string>[] Formatters =
        {
            date => date.ToString("MMMM", CustomFormatterProviders.ClientLanguage).CapitalizeFirstLetter(),
            date => date.ToString("MMM", CustomFormatterProviders.ClientLanguage).CapitalizeFirstLetter(),
            date => date.ToString("%M", CustomFormatterProviders.ClientLanguage)
        };

        private Func<DateTime, string>[] _intervalSpanFormatters;

        public Func<DateTime, string>[] GetFormatters(IntervalBase interval)
        {
            return Formatters;
        }

        public Func<DateTime, string>[] GetIntervalSpanFormatters(IntervalBase interval)
        {
            // Built on first request and cached per instance; the interval argument is ignored and
            // the array stays empty, so this provider supplies no span formatters.
            return this._intervalSpanFormatters ?? (this._intervalSpanFormatters = new Func<DateTime, string>[] { });
        }
    }

    public class WeekFormatterProvider : IIntervalFormatterProvider
    {
        /// <summary>
        /// Each label starts with the localized word for week and the two characters at index 4 of
        /// the week code, computed with first-four-day weeks starting on Sunday; Substring throws
        /// if that code is shorter than six characters. The first two entries add month and year,
        /// full and then abbreviated.
        /// </summary>
        private static readonly Func<DateTime, string>[] Formatters =
        {
            date => Localize.Me("Week") + " " + 
                CalendarUtils.GetWeekCodeFromDay(date, CalendarWeekRule.FirstFourDayWeek, DayOfWeek.Sunday).Substring(4, 2) + ", " +
                date.ToString("MMMM yyyy", CustomFormatterProviders.ClientLanguage).CapitalizeFirstLetter(),
            date => Localize.Me("Week") + " " + 
                CalendarUtils.GetWeekCodeFromDay(date, CalendarWeekRule.FirstFourDayWeek, DayOfWeek.Sunday).Substring(4, 2) + ", " +
                date.ToString("MMM yyyy", CustomFormatterProviders.ClientLanguage).CapitalizeFirstLetter(),
            date => Localize.Me("Week") + " " + 
                CalendarUtils.GetWeekCodeFromDay(date, CalendarWeekRule.FirstFourDayWeek, DayOfWeek.Sunday).Substring(4, 2)
        };

        private Func<DateTime, string>[] _intervalSpanFormatters;

        public Func<DateTime, string>[] GetFormatters(IntervalBase interval)
        {
            return Formatters;
        }

        public Func<DateTime, string>[] GetIntervalSpanFormatters(IntervalBase interval)
        {
            return this._intervalSpanFormatters ?? (this._intervalSpanFormatters = new Func<DateTime, string>[] { });
        }
    }

    internal class DayFormatterProvider : IIntervalFormatterProvider
    {
        /// <summary>
        /// Steps down from full weekday and day number with full month and year, to abbreviated
        /// weekday with abbreviated month and year, to abbreviated weekday and day alone.
        /// </summary>
        private static readonly Func<DateTime, string>[] Formatters =
        {
            date => date.ToString("dddd d", CustomFormatterProviders.ClientLanguage).CapitalizeFirstLetter() + ", " + 
                    date.ToString("MMMM yyyy", CustomFormatterProviders.ClientLanguage).CapitalizeFirstLetter(),
            date => date.ToString("ddd d", CustomFormatterProviders.ClientLanguage).CapitalizeFirstLetter() + ", " + 
                    date.ToString("MMM yyyy", CustomFormatterProviders.ClientLanguage).CapitalizeFirstLetter(),
            date => date.ToString("ddd d", CustomFormatterProviders.ClientLanguage).CapitalizeFirstLetter()
        };

        private Func<DateTime, string>[] _intervalSpanFormatters;

        public Func<DateTime, string>[] GetFormatters(IntervalBase interval)
        {
            return Formatters;
        }

        public Func<DateTime, string>[] GetIntervalSpanFormatters(IntervalBase interval)
        {
            return this._intervalSpanFormatters ?? (this._intervalSpanFormatters = new Func<DateTime, string>[] { });
        }
    }
}
