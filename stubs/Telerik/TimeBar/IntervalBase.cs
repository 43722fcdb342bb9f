// Stand-in for Telerik UI for WPF: the intervals of the time bar's scale and the provider of
// their label formatters.
using System;

namespace Telerik.Windows.Controls.TimeBar
{
    /// <summary>
    /// An interval the time bar's scale is divided into.
    /// </summary>
    public abstract class IntervalBase
    {
        /// <summary>
        /// Gets or sets the provider of the interval's label formatters; null keeps the default
        /// labels.
        /// </summary>
        public IIntervalFormatterProvider FormatterProvider { get; set; }
    }

    /// <summary>
    /// Years.
    /// </summary>
    public class YearInterval : IntervalBase
    {
    }

    /// <summary>
    /// Quarters.
    /// </summary>
    public class QuarterInterval : IntervalBase
    {
    }

    /// <summary>
    /// Months.
    /// </summary>
    public class MonthInterval : IntervalBase
    {
    }

    /// <summary>
    /// Weeks.
    /// </summary>
    public class WeekInterval : IntervalBase
    {
    }

    /// <summary>
    /// Days.
    /// </summary>
    public class DayInterval : IntervalBase
    {
    }

    /// <summary>
    /// Supplies the label formatters of an interval, from the longest label to the shortest.
    /// </summary>
    public interface IIntervalFormatterProvider
    {
        /// <summary>
        /// The formatters of the interval's labels.
        /// </summary>
        Func<DateTime, string>[] GetFormatters(IntervalBase interval);

        /// <summary>
        /// The formatters of the labels that span an interval.
        /// </summary>
        Func<DateTime, string>[] GetIntervalSpanFormatters(IntervalBase interval);
    }
}
