// Stand-in for Telerik UI for WPF: the calendar. It holds the displayed month, the selected dates
// and the week settings, and reports selection changes; no month grid is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Telerik.Windows.Controls
{
    /// <summary>
    /// A calendar that selects one or more dates.
    /// </summary>
    public class RadCalendar : Control
    {
        /// <summary>
        /// Raised when dates are added to or removed from the selection.
        /// </summary>
        public static readonly RoutedEvent SelectionChangedEvent = EventManager.RegisterRoutedEvent(
            "SelectionChanged", RoutingStrategy.Bubble, typeof(SelectionChangedEventHandler), typeof(RadCalendar));

        /// <summary>
        /// The date whose month is shown.
        /// </summary>
        public static readonly DependencyProperty DisplayDateProperty = DependencyProperty.Register(
            "DisplayDate", typeof(DateTime), typeof(RadCalendar), new PropertyMetadata(DateTime.Today));

        /// <summary>
        /// The first selected date, or null when nothing is selected.
        /// </summary>
        public static readonly DependencyProperty SelectedDateProperty = DependencyProperty.Register(
            "SelectedDate", typeof(DateTime?), typeof(RadCalendar), new PropertyMetadata(null, OnSelectedDateChanged));

        /// <summary>
        /// Whether one date or several can be selected.
        /// </summary>
        public static readonly DependencyProperty SelectionModeProperty = DependencyProperty.Register(
            "SelectionMode", typeof(SelectionMode), typeof(RadCalendar), new PropertyMetadata(SelectionMode.Single));

        /// <summary>
        /// Chooses the template of each day button.
        /// </summary>
        public static readonly DependencyProperty DayTemplateSelectorProperty = DependencyProperty.Register(
            "DayTemplateSelector", typeof(DataTemplateSelector), typeof(RadCalendar), new PropertyMetadata(null));

        /// <summary>
        /// The first day of the week; the culture's by default.
        /// </summary>
        public static readonly DependencyProperty FirstDayOfWeekProperty = DependencyProperty.Register(
            "FirstDayOfWeek", typeof(DayOfWeek), typeof(RadCalendar),
            new PropertyMetadata(CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek));

        /// <summary>
        /// How the first week of the year is counted; the culture's by default.
        /// </summary>
        public static readonly DependencyProperty CalendarWeekRuleProperty = DependencyProperty.Register(
            "CalendarWeekRule", typeof(CalendarWeekRule), typeof(RadCalendar),
            new PropertyMetadata(CultureInfo.CurrentCulture.DateTimeFormat.CalendarWeekRule));

        private readonly ObservableCollection<DateTime> _selectedDates = new ObservableCollection<DateTime>();
        private List<DateTime> _lastSelectedDates = new List<DateTime>();
        private bool _syncingSelectedDate;

        /// <summary>
        /// Creates a calendar with nothing selected.
        /// </summary>
        public RadCalendar()
        {
            _selectedDates.CollectionChanged += OnSelectedDatesChanged;
        }

        /// <summary>
        /// Raised when dates are added to or removed from the selection.
        /// </summary>
        public event SelectionChangedEventHandler SelectionChanged
        {
            add { AddHandler(SelectionChangedEvent, value); }
            remove { RemoveHandler(SelectionChangedEvent, value); }
        }

        /// <summary>
        /// Gets or sets the date whose month is shown.
        /// </summary>
        public DateTime DisplayDate
        {
            get { return (DateTime)GetValue(DisplayDateProperty); }
            set { SetValue(DisplayDateProperty, value); }
        }

        /// <summary>
        /// Gets or sets the first selected date. Setting a date makes it the only selected one;
        /// setting null clears the selection.
        /// </summary>
        public DateTime? SelectedDate
        {
            get { return (DateTime?)GetValue(SelectedDateProperty); }
            set { SetValue(SelectedDateProperty, value); }
        }

        /// <summary>
        /// The selected dates, in the order they were selected.
        /// </summary>
        public ObservableCollection<DateTime> SelectedDates
        {
            get { return _selectedDates; }
        }

        /// <summary>
        /// Gets or sets whether one date or several can be selected.
        /// </summary>
        public SelectionMode SelectionMode
        {
            get { return (SelectionMode)GetValue(SelectionModeProperty); }
            set { SetValue(SelectionModeProperty, value); }
        }

        /// <summary>
        /// Gets or sets the selector of the day button templates.
        /// </summary>
        public DataTemplateSelector DayTemplateSelector
        {
            get { return (DataTemplateSelector)GetValue(DayTemplateSelectorProperty); }
            set { SetValue(DayTemplateSelectorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the first day of the week.
        /// </summary>
        public DayOfWeek FirstDayOfWeek
        {
            get { return (DayOfWeek)GetValue(FirstDayOfWeekProperty); }
            set { SetValue(FirstDayOfWeekProperty, value); }
        }

        /// <summary>
        /// Gets or sets how the first week of the year is counted.
        /// </summary>
        public CalendarWeekRule CalendarWeekRule
        {
            get { return (CalendarWeekRule)GetValue(CalendarWeekRuleProperty); }
            set { SetValue(CalendarWeekRuleProperty, value); }
        }

        private static void OnSelectedDateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var calendar = (RadCalendar)d;
            if (calendar._syncingSelectedDate)
            {
                return;
            }

            var date = (DateTime?)e.NewValue;
            calendar._syncingSelectedDate = true;
            try
            {
                calendar._selectedDates.Clear();
                if (date.HasValue)
                {
                    calendar._selectedDates.Add(date.Value);
                }
            }
            finally
            {
                calendar._syncingSelectedDate = false;
            }
        }

        private void OnSelectedDatesChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            IList removed = e.OldItems ?? new object[0];
            IList added = e.NewItems ?? new object[0];
            if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                // Clear does not say what it removed: every date selected before it.
                removed = _lastSelectedDates.Cast<object>().ToList();
            }

            _lastSelectedDates = _selectedDates.ToList();

            if (!_syncingSelectedDate)
            {
                _syncingSelectedDate = true;
                try
                {
                    SelectedDate = _selectedDates.Count > 0 ? _selectedDates[0] : (DateTime?)null;
                }
                finally
                {
                    _syncingSelectedDate = false;
                }
            }

            if (removed.Count > 0 || added.Count > 0)
            {
                RaiseEvent(new SelectionChangedEventArgs(SelectionChangedEvent, removed, added));
            }
        }
    }
}
