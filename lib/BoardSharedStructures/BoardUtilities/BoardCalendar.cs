using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using BoardSharedStructures;
using Calendar = System.Windows.Controls.Calendar;

namespace BoardUtilities
{
    /// <summary>
    /// The calendar that edits a date cell: it opens on the cell's date, and gives back the date
    /// picked. OK and Cancel are the buttons of the window that shows it.
    /// </summary>
    public class BoardCalendar : DataEntryHelperControl
    {
        private readonly Calendar _calendar;

        /// <summary>
        /// Creates the calendar of a cell whose date is written in the given text (the cell's
        /// value is used when the text is not a date).
        /// </summary>
        public BoardCalendar(BoardDataViewValue editedValue, string text)
            : base(editedValue)
        {
            _calendar = new Calendar { SelectionMode = CalendarSelectionMode.SingleDate, Margin = new Thickness(0, 0, 0, 5) };
            DateTime date;
            if (TryGetDate(editedValue, text, out date))
            {
                _calendar.SelectedDate = date;
                _calendar.DisplayDate = date;
            }
            _calendar.MouseDoubleClick += (sender, e) =>
            {
                if (_calendar.SelectedDate.HasValue)
                {
                    OKButton.RaiseEvent(new RoutedEventArgs(Button.ClickEvent, OKButton));
                }
            };
            ShowEditor(null, _calendar);
        }

        /// <summary>
        /// The date picked; null when none is.
        /// </summary>
        public override object Value
        {
            get { return _calendar.SelectedDate.HasValue ? (object)_calendar.SelectedDate.Value.Date : null; }
        }

        private static bool TryGetDate(BoardDataViewValue value, string text, out DateTime date)
        {
            if (!string.IsNullOrWhiteSpace(text) && DateTime.TryParse(text, CultureInfo.CurrentCulture, DateTimeStyles.None, out date))
            {
                return true;
            }
            if (value != null && value.UnformattedValue is DateTime)
            {
                date = (DateTime)value.UnformattedValue;
                return true;
            }
            if (value != null && value.OriginalValue is DateTime)
            {
                date = (DateTime)value.OriginalValue;
                return true;
            }
            date = DateTime.MinValue;
            return false;
        }
    }
}
