using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using BoardSharedStructures;
using BoardUtilities.Globalization;
using Calendar = System.Windows.Controls.Calendar;

namespace BoardUtilities
{
    /// <summary>
    /// The calendar that edits a date cell: it opens on the cell's date, and gives back the date
    /// picked. OK and Cancel are the buttons of the window that shows it.
    /// </summary>
    public class BoardCalendar : UserControl, IDataEntryHelper
    {
        private readonly BoardDataViewValue _editedValue;
        private readonly Calendar _calendar;
        private readonly Button _okButton;
        private readonly Button _cancelButton;

        /// <summary>
        /// Creates the calendar of a cell whose date is written in the given text (the cell's
        /// value is used when the text is not a date).
        /// </summary>
        public BoardCalendar(BoardDataViewValue editedValue, string text)
        {
            _editedValue = editedValue;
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
                    _okButton.RaiseEvent(new RoutedEventArgs(Button.ClickEvent, _okButton));
                }
            };
            _okButton = new Button { Content = Localize.Me("OK"), MinWidth = 75, Margin = new Thickness(0, 5, 5, 0), IsDefault = true };
            _cancelButton = new Button { Content = Localize.Me("Cancel"), MinWidth = 75, Margin = new Thickness(0, 5, 0, 0), IsCancel = true };

            var buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
            buttons.Children.Add(_okButton);
            buttons.Children.Add(_cancelButton);
            var panel = new DockPanel { Margin = new Thickness(5) };
            DockPanel.SetDock(buttons, Dock.Bottom);
            panel.Children.Add(buttons);
            panel.Children.Add(_calendar);
            Content = panel;
        }

        /// <summary>
        /// The cell being edited.
        /// </summary>
        public BoardDataViewValue EditedValue
        {
            get { return _editedValue; }
        }

        /// <summary>
        /// The button that confirms the date.
        /// </summary>
        public Button OKButton
        {
            get { return _okButton; }
        }

        /// <summary>
        /// The button that leaves the cell as it was.
        /// </summary>
        public Button CancelButton
        {
            get { return _cancelButton; }
        }

        /// <summary>
        /// The date picked; null when none is.
        /// </summary>
        public object Value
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
