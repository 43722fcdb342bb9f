using System;

namespace BoardUtilities
{
    /// <summary>
    /// How a time bar handles the elements of one time entity (year, month, week, day ...).
    /// </summary>
    public interface ITimeBarEntityProperties
    {
        /// <summary>
        /// The shortest period the time bar may be zoomed to.
        /// </summary>
        TimeSpan GetMinZoomRange();

        /// <summary>
        /// The shortest period the user may select.
        /// </summary>
        TimeSpan GetMinSelectionRange();

        /// <summary>
        /// The finest interval the time bar shows for this entity.
        /// </summary>
        IntervalsType GetMaxDetail();

        /// <summary>
        /// The date at which an element, given by its code, is drawn on a sparkline: the start
        /// of the period it stands for.
        /// </summary>
        DateTime GetDateTimeForSparkline(string code);
    }
}
