// Stand-in for Telerik UI for WPF: what a calendar button shows (a day, a week number, ...).
using System;

namespace Telerik.Windows.Controls.Calendar
{
    /// <summary>
    /// The content of one calendar button.
    /// </summary>
    public class CalendarButtonContent
    {
        /// <summary>
        /// The date the button stands for.
        /// </summary>
        public DateTime Date { get; private set; }

        /// <summary>
        /// What kind of button this is.
        /// </summary>
        public CalendarButtonType ButtonType { get; private set; }

        /// <summary>
        /// Gets or sets the text shown on the button.
        /// </summary>
        public string Text { get; set; }
    }

    /// <summary>
    /// The kinds of calendar button.
    /// </summary>
    public enum CalendarButtonType
    {
        /// <summary>A button that shows a week number.</summary>
        WeekNumber
    }
}
