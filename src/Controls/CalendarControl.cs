/*
 * Shows two Telerik calendars for picking a start date and an end date, and turns that range into
 * a selection of time elements. Dates come in two ways: from the user, through the two pickers'
 * SelectionChanged handlers, or from filters, through Refresh, which passes client and server
 * selections to UpdateSelection. Both paths write _dateFrom and _dateTo and widen them with
 * GetDaysToAdd according to SelectedEntityIdx. They then push the widened days back into the
 * pickers with UpdatePicker, and once CheckValues finds both ends set and in order, hand the
 * day-by-day element list to the shared TimeSelectorControlBase. CalendarDayTemplateSelector
 * writes ISO week numbers into the week-number buttons.
 */
#region Using Directives
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.ComponentModel;
using System.Drawing.Design;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using BoardClientLibrary;
using BoardServerInterface;
using BoardSharedStructures;
using BoardUtilities;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.Calendar;
using MoreLinq;
using Globalization = BoardUtilities.Globalization;

#endregion

namespace BoardToolbox.Controls
{
    public partial class CalendarControl : BoardToolboxControl, IRefreshableControl, INotPrintable, INotMaximizable, ITimeSelectorDelegate, ISelectingControl {
        private BoardConfigurationControlCollection _ribbonConfigurationControls;
        private BoardConfigurationControlCollection _windowConfigurationControls;
        /// <summary>
        /// Starts from the current culture's week rule. WeekFrom, WeekTo and the week tooltips
        /// depend on it through GetWeekCodeFromDay and FirstDateOfWeek.
        /// </summary>
        private CalendarWeekRule _weekRule = DateTimeFormatInfo.CurrentInfo.CalendarWeekRule;

        /// <summary>
        /// The week rule used to get the calendar weeks.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CalendarWeekRule WeekRule
        {
            get { return _weekRule; }
            set
            {
                _weekRule = value;
                NotifyPropertyChanged("WeekRule");
            }
        }

        /// <summary>
        /// Created in the constructor with this control as its delegate. It holds the date limits,
        /// the element dictionary and the filters that the range checks and the selection push rely
        /// on.
        /// </summary>
        private readonly TimeSelectorControlBase _timeSelectorControl;
        public TimeSelectorControlBase TimeSelectorControl { get { return _timeSelectorControl; } }


        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override BoardConfigurationControlCollection RibbonConfigurationControls {
            // Built once on first read and cached: the calendar and font configurators come first,
            // followed by whatever the base class contributes.
            get {
                // In case no configuration
                if (_ribbonConfigurationControls == null) {
                    // General
                    _ribbonConfigurationControls = new BoardConfigurationControlCollection{
                        new CalendarConfigurator(),
                        new FontConfiguration()
                    };
                    // Filters
                    _ribbonConfigurationControls.AddRange(base.RibbonConfigurationControls);
                }
                return _ribbonConfigurationControls;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override BoardConfigurationControlCollection WindowConfigurationControls {
            get {
                // In case no configuration
                if (_windowConfigurationControls == null)
                {
                    // General
                    _windowConfigurationControls = new BoardConfigurationControlCollection{
                        new CalendarConfigurator(),
                        new FontConfiguration()
                    };
                    // Filters
                    _windowConfigurationControls.AddRange(base.WindowConfigurationControls);
                }
                return _windowConfigurationControls;
            }
        }

        public override string GetObjectFriendlyName {
            get { return Globalization.Localize.Me("Calendar"); }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CalendarControlConfigurationProperties CalendarConfigurationProperties
        {
            get { return (CalendarControlConfigurationProperties) ConfigurationProperties; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsEntityIdxValid {
            // True only when the time selector returns an entity and that entity is enabled.
            get {
                var entity = _timeSelectorControl.GetEntity();
                return entity != null && entity.Enabled;
            }
        }

       
        public CalendarControl() {
            ConfigurationProperties = new CalendarControlConfigurationProperties();
            _timeSelectorControl  = new TimeSelectorControlBase(this);

            InitializeComponent();

            // Bindings resolve against this control's own properties, such as DateFrom and
            // WeekFrom.
            DataContext = this;
        }

        public override void Accept(IBoardToolboxVisitor visitor) { visitor.Visit(this); }

        #region Properties

        private DateTime? _dateFrom;
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DateTime? DateFrom {
            get { return _dateFrom; }
            // Rejects a value outside the time selector's range, or one later than DateTo, with a
            // ValidationException. It then widens the dates, pushes the selection and raises
            // changes for the derived week properties.
            set {
                _dateFrom = value;
                if (value != null)
                {
                    if (_timeSelectorControl.CheckIsInRange(value.Value) == false)
                        throw new System.ComponentModel.DataAnnotations.ValidationException(string.Format("Value is not in Range"));
                    if (DateTo != null)
                    {
                        if (value.Value.CompareTo(DateTo) > 0)
                            throw new System.ComponentModel.DataAnnotations.ValidationException(string.Format("Starting date cannot be greater than the ending date"));
                    }
                }
                UpdateValues();
                SetNewSelection();
                NotifyPropertyChanged("DateFrom");
                NotifyPropertyChanged("WeekFrom");
                NotifyPropertyChanged("WeekFromTooltip");
            }
        }

        private DateTime? _dateTo;
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DateTime? DateTo {
            get { return _dateTo; }

            set {
                // Mirrors DateFrom: rejects a value that is out of range or earlier than DateFrom,
                // then widens the dates, pushes the selection and notifies the derived week
                // properties.
                _dateTo = value;
                if (value != null)
                {
                    if (_timeSelectorControl.CheckIsInRange(value.Value) == false)
                        throw new System.ComponentModel.DataAnnotations.ValidationException(string.Format("Value is not in Range"));
                    if (DateFrom != null)
                    {
                        if (value.Value.CompareTo(DateFrom) < 0)
                            throw new System.ComponentModel.DataAnnotations.ValidationException(string.Format("Ending date cannot be earlier than the starting date"));
                    }
                }
                UpdateValues();
                SetNewSelection();
                NotifyPropertyChanged("DateTo");
                NotifyPropertyChanged("WeekTo");
                NotifyPropertyChanged("WeekToTooltip");
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string WeekFrom {
            // Returns the week code as two week digits followed by four year digits, or an empty
            // string when no start date is set.
            get { return DateFrom != null ? GetWeekYearCodeFromDay(DateFrom.Value) : String.Empty; }
            set {
                if (value == null)
                    return;
                // Expects the same layout the getter produces: characters 0–1 are the week and
                // characters 2–5 are the year, so "07" followed by a year means week 7 of that
                // year. The start date then becomes the first day of that week.
                var weekNumber = Int32.Parse(value.Substring(0, 2));
                var year = Int32.Parse(value.Substring(2, 4));
                DateFrom = FirstDateOfWeek(year, weekNumber);
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string WeekTo {
            get { return DateTo != null ? GetWeekYearCodeFromDay(DateTo.Value) : String.Empty; }
            set {
                if (value == null)
                    return;
                // Uses the same week-then-year layout as WeekFrom, but assigns the first day of
                // the week to DateTo. UpdateToDays may then move it to the last in-range day when
                // weeks are selected.
                var weekNumber = Int32.Parse(value.Substring(0, 2));
                var year = Int32.Parse(value.Substring(2, 4));
                DateTo = FirstDateOfWeek(year, weekNumber);
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string WeekFromTooltip {
            get {
                // Falls back to a localized format hint when no start week is set. Otherwise it
                // names the start date in the culture's short date pattern.
                return (string.IsNullOrEmpty(WeekFrom))
                           ? Globalization.Localize.Me("Week NN-yyyy")
                           : Globalization.Localize.Me("First day of the week ") + DateFrom.Value.ToString(DateTimeFormatInfo.CurrentInfo.ShortDatePattern);
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string WeekToTooltip {
            get {
                return (string.IsNullOrEmpty(WeekTo))
                           ? Globalization.Localize.Me("Week NN-yyyy")
                           : Globalization.Localize.Me("Last day of the week ") + DateTo.Value.ToString(DateTimeFormatInfo.CurrentInfo.ShortDatePattern);
            }
        }
        

        #endregion
        #region Selection

        public void UpdateSelection(UserSelection selection, FilterParams serverSelection) {
            // Clears both ends when either input is null, when element mode has no index list, or
            // when both the client list and the element-mode index list are empty.
            if (selection == null || serverSelection == null || serverSelection.FilterMode == FiltersTypeEnum.Element && serverSelection.ElementIdxList == null || selection.ElementsList.Count == 0 && serverSelection.FilterMode == FiltersTypeEnum.Element && serverSelection.ElementIdxList.Length == 0) {
                ResetValues();
                return;
            }

            var sortedItems = new List<UserSelectionElement>();
            // Without client elements, builds the items from the server's index list; otherwise it
            // sorts the client elements by index.
            if (selection.ElementsList.Count == 0)
                serverSelection.ElementIdxList.ForEach(idx => sortedItems.Add(new UserSelectionElement(idx)));
            else
                sortedItems = selection.ElementsList.OrderBy(it => it.ElementIdx).ToList();

            // The range is kept only if the indexes step by exactly one. For example, 10,11,12
            // passes, while 10,12 fails and resets the values.
            var contiguous = true;
            var last = sortedItems[0].ElementIdx;
            for (var i = 1; i < sortedItems.Count; i++)
                if (sortedItems[i].ElementIdx != last + 1) {
                    contiguous = false;
                    break;
                } else
                    last = sortedItems[i].ElementIdx;

            if (contiguous) {
                // Maps the first and last indexes to element codes, which SetDayRange parses into
                // dates.
                var firstCode = _timeSelectorControl.AllElements.First(el => el.Idx == sortedItems[0].ElementIdx).Code;
                var lastCode = _timeSelectorControl.AllElements.First(el => el.Idx == sortedItems[sortedItems.Count - 1].ElementIdx).Code;

                if (CalendarConfigurationProperties.SelectedEntityIdx == 7)
                    SetDayRange(firstCode, lastCode);
                else if (CalendarConfigurationProperties.SelectedEntityIdx == 8) {
                    SetDayRange(firstCode, lastCode);
                    // Needs checking to avoid split weeks
                    var newFromDays = GetDaysToAdd(DateFrom);
                    var newToDays = GetDaysToAdd(DateTo);
                    if (!(newFromDays != null && DateFrom == newFromDays.First() && newToDays != null && DateTo == newToDays.Last()))
                        ResetValues();
                }
                UpdateValues();
            } else ResetValues();
        }

        /// <summary>
        /// Does nothing until both ends are set. Otherwise it widens each end, refreshes both
        /// pickers and scrolls each to its date.
        /// </summary>
        public void UpdateValues() {
            if (!CheckValues())
                return;
            UpdateFromDays();
            UpdateToDays();
            // Both values are present here because CheckValues returned true.
            Picker.DisplayDate = DateFrom.Value;
            Picker2.DisplayDate = DateTo.Value;
        }

        /// <summary>
        /// Returns an empty list for null. For SelectedEntityIdx 7 it returns the day itself. For 8
        /// it returns the days of that day's week, starting from FirstDayOfWeek and filtered to the
        /// time selector's range. Any other index gives an empty list.
        /// </summary>
        protected List<DateTime> GetDaysToAdd(DateTime? dateP) {
            if(dateP == null)
                return new List<DateTime>();

            var dateF = dateP.Value;

            if (CalendarConfigurationProperties.SelectedEntityIdx == 7)
                return new List<DateTime> {dateF};

            if (CalendarConfigurationProperties.SelectedEntityIdx == 8) {
                var newToDays = CalendarUtils.GetWeekDaysFromDay(dateF, CalendarConfigurationProperties.FirstDayOfWeek);
                return newToDays.Where(_timeSelectorControl.CheckIsInRange).ToList();
            }
            return new List<DateTime>();
        }

        public string GetWeekCodeFromDay(DateTime date) { return CalendarUtils.GetWeekCodeFromDay(date, WeekRule, CalendarConfigurationProperties.FirstDayOfWeek); }

        public DateTime FirstDateOfWeek(int year, int weekNum) { return CalendarUtils.FirstDateOfWeek2(year, weekNum, WeekRule, CalendarConfigurationProperties.FirstDayOfWeek); }

        private void NotifyDates() {
            NotifyPropertyChanged("DateFrom");
            NotifyPropertyChanged("WeekFrom");
            NotifyPropertyChanged("DateTo");
            NotifyPropertyChanged("WeekTo");
            NotifyPropertyChanged("WeekFromTooltip");
            NotifyPropertyChanged("WeekToTooltip");
        }

        /// <summary>
        /// CalendarUtils returns year digits followed by week digits. This method reorders them to
        /// week then year, the layout the WeekFrom and WeekTo setters parse.
        /// </summary>
        private string GetWeekYearCodeFromDay(DateTime date) {
            var weekCode = GetWeekCodeFromDay(date);
            var weeknum = weekCode.Substring(4, 2);
            var year = weekCode.Substring(0, 4);
            return weeknum + year;
        }

        /// <summary>
        /// Moves the start to the first widened day, which is the first in-range weekday when weeks
        /// are selected. It then schedules the picker to show the whole widened set.
        /// </summary>
        private void UpdateFromDays() {
            var newFromDays = GetDaysToAdd(DateFrom);
            if (newFromDays!=null && newFromDays.Any())
                _dateFrom = newFromDays.First();
            Picker.UpdatePicker(RadDateTimePicker_OnSelectionChanged, newFromDays);
        }

        /// <summary>
        /// Moves the end to the last widened day, then schedules the second picker to show the
        /// widened set.
        /// </summary>
        private void UpdateToDays() {
            var newToDays = GetDaysToAdd(DateTo);
            if (newToDays != null && newToDays.Any())
                _dateTo = newToDays.Last();
            Picker2.UpdatePicker(RadDateTimePicker_OnSelectionChanged2, newToDays);
        }

        /// <summary>
        /// Clears both ends and empties both pickers, then notifies every date and week property so
        /// bindings show blanks.
        /// </summary>
        private void ResetValues() {
            _dateFrom = null;
            _dateTo = null;
            Picker.UpdatePicker(RadDateTimePicker_OnSelectionChanged, new List<DateTime>());
            Picker2.UpdatePicker(RadDateTimePicker_OnSelectionChanged2, new List<DateTime>());
            NotifyDates();
        }

        #endregion Selection

        #region Event Handlers

        /// <summary>
        /// Ignores events that neither add a date nor leave one selected. UpdatePicker detaches
        /// this handler while it rewrites the selection, so the widened days it sets do not call
        /// back in here.
        /// </summary>
        private void RadDateTimePicker_OnSelectionChanged(object sender, SelectionChangedEventArgs e) {
            if (e.AddedItems.Count == 0 && Picker.SelectedDates.Count == 0) return;
            var picker = sender as RadCalendar;
            if (picker == null) return;
            // Takes the newly added date when there is one; otherwise it keeps the first date
            // already selected in the picker.
            _dateFrom = (e.AddedItems.Count > 0) ? (DateTime) e.AddedItems[0] : picker.SelectedDates[0];
            UpdateFromDays();
            ManageChanges(PopupButton);
            e.Handled = true;
        }

        private void RadDateTimePicker_OnSelectionChanged2(object sender, SelectionChangedEventArgs e) {
            if (e.AddedItems.Count == 0 && Picker2.SelectedDates.Count == 0) return;
            var picker = sender as RadCalendar;
            if (picker == null) return;
            _dateTo = (e.AddedItems.Count > 0) ? (DateTime) e.AddedItems[0] : picker.SelectedDates[0];
            UpdateToDays();
            ManageChanges(PopupButton2);
            e.Handled = true;
        }

        /// <summary>
        /// Shared tail of both picker handlers. It closes the dropdown, lets CheckValues swap
        /// reversed ends, raises notifications and pushes the element list once both ends are set.
        /// </summary>
        private void ManageChanges(PopupButton popupButton) {
            // Close the dropdown panel
            popupButton.IsPopupOpen = false;
            CheckValues();
            NotifyDates();
            SetNewSelection();
        }

        /// <summary>
        /// Writes the backing fields directly, so the setters' range checks, widening and selection
        /// push are skipped. Callers run UpdateValues afterwards.
        /// </summary>
        private void SetDayRange(string firstCode, string lastCode) {
            _dateFrom = firstCode.ParseDateTimeCode();
            _dateTo = lastCode.ParseDateTimeCode();
            NotifyDates();
        }

        #endregion
        #region (Un)Selecting

        /// <summary>
        /// Because GetEntityIdx returns 7, the loop runs on every call. It walks day by day from
        /// the start to the end inclusive, looking each day up by its yyyyMMdd key.
        /// </summary>
        public List<Element> GetElementList() {
            var list = new List<Element>();
            if (GetEntityIdx() == 7) {
                var dateStart = _dateFrom.GetValueOrDefault();
                var dateEnd = _dateTo.GetValueOrDefault();
                var elements = _timeSelectorControl.ElementDict;
                for (var date = dateStart;date.Date <= dateEnd; date = date.AddDays(1))
                {
                    Element el;
                    // Stops at the first day with no element, so a gap cuts the list short instead
                    // of being skipped.
                    if (!elements.TryGetValue(date.ToString("yyyyMMdd"), out el) || el == null)
                        break;
                    list.Add(el);
                }
            }
            return list;
        }

        /// <summary>
        /// Sends nothing to the time selector until both ends are set and ordered.
        /// </summary>
        public void SetNewSelection() {
            if (!CheckValues())
                return;
            _timeSelectorControl.SetNewSelection(GetElementList());
        }

        public void SetWeekRule(CalendarWeekRule rule) { WeekRule = rule; }

        /// <summary>
        /// Assume that this is an individual tab and direct to Time Frame
        /// </summary>
        public int GetEntityIdx() { return 7; }

        #endregion

        #region Controls interface
        /// <summary>
        /// Returns false while either end is missing. In that case it also scrolls each picker's
        /// display date into the time selector's start–end window, when both limits are known.
        /// </summary>
        private bool CheckValues() {
            if (!(_dateFrom.HasValue && _dateTo.HasValue))
            {
                if (_timeSelectorControl.DateStart != null && _timeSelectorControl.DateEnd != null)
                {
                    if (_timeSelectorControl.DateStart.Value.CompareTo(Picker.DisplayDate) > 0)
                        Picker.DisplayDate = _timeSelectorControl.DateStart.Value;
                    else if (_timeSelectorControl.DateEnd.Value.CompareTo(Picker.DisplayDate) < 0)
                        Picker.DisplayDate = _timeSelectorControl.DateEnd.Value;

                    if (_timeSelectorControl.DateStart.Value.CompareTo(Picker2.DisplayDate) > 0)
                        Picker2.DisplayDate = _timeSelectorControl.DateStart.Value;
                    else if (_timeSelectorControl.DateEnd.Value.CompareTo(Picker2.DisplayDate) < 0)
                        Picker2.DisplayDate = _timeSelectorControl.DateEnd.Value;
                }

                return false;
            }
            // The picker handlers write the fields without the setters' ordering check, so a
            // reversed pair is swapped here instead of rejected.
            if (_dateFrom.Value.CompareTo(_dateTo) > 0) {
                var swap = _dateFrom;
                _dateFrom = _dateTo;
                _dateTo = swap;

                // After a swap with SelectedEntityIdx 8, the old end day has become the start.
                // Both ends are therefore widened again, so the start lands on a week's first day
                // and the end on a week's last day.
                if (CalendarConfigurationProperties.SelectedEntityIdx == 8) {
                    UpdateFromDays();
                    UpdateToDays();
                }
            }
            return true;
        }

        #endregion

        #region ICanInvalidateData implementation
        /// <summary>
        /// Both of these properties change how GetDaysToAdd widens dates, so the current filters
        /// are applied again.
        /// </summary>
        protected override void ConfigurationPropertiesPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) {
            base.ConfigurationPropertiesPropertyChanged(sender, e);
            if (e.PropertyName == "SelectedEntityIdx" ||
                e.PropertyName == "FirstDayOfWeek")
                Refresh(_timeSelectorControl.ClientFilters, _timeSelectorControl.ServerFilters);
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public GenericSerializableHashtable<string, SortedDictionary<int, List<int>>> CurrentUserSelections
        {
            // Creates an empty table on first read, so the getter does not return null even after
            // null is assigned.
            get { return _currentUserSelections ?? (_currentUserSelections = new GenericSerializableHashtable<string, SortedDictionary<int, List<int>>>()); }
            set { _currentUserSelections = value; }
        }

        private GenericSerializableHashtable<string, SortedDictionary<int, List<int>>> _currentUserSelections;

        /// <summary>
        /// Stores the filters on the time selector before reading selections, since the later steps
        /// use them.
        /// </summary>
        public void Refresh(ClientFilters clientFilters, ServerFilters serverFilters) {
            _timeSelectorControl.ServerFilters = serverFilters;
            _timeSelectorControl.ClientFilters = clientFilters;
            _timeSelectorControl.TryToGetYearsFromDD();

            UserSelection clientSelection = null;

            // When the client filters hold this database with a null selection, falls back to the
            // selection from CurrentScreenFilters.
            if (clientFilters != null && clientFilters.Selections.ContainsKey(GetDatabase()) && clientFilters.Selections[GetDatabase()] == null)
            {
                clientSelection = CurrentScreenFilters.GetClientSelection(GetDatabase(), GetEntityIdx());
            } else if (clientFilters != null)
                clientSelection = clientFilters.GetClientSelection(GetDatabase(), GetEntityIdx());
            var serverSelection = serverFilters.GetSelectionFilter(GetDatabase(), GetEntityIdx());
            
            UpdateSelection(clientSelection, serverSelection);
        }

        public string GetDatabase() { return CalendarConfigurationProperties.SelectedDatabase; }

        #endregion

        /// <summary>
        /// Clears this control's selection for its database and entity index through the
        /// ISelectingControl interface.
        /// </summary>
        private void ControlBase_OnClick(object sender, ExecuteRoutedEventArgs e)
        {
            ((ISelectingControl) this).ResetSelection(CalendarConfigurationProperties.SelectedDatabase, new List<int> { GetEntityIdx() }, OwnerScreenObj);
        }

        /// <summary>
        /// The time selector's events are wired after the base wiring.
        /// </summary>
        public override void ControlEventsInitialization() {
            base.ControlEventsInitialization();
            _timeSelectorControl.ControlEventsInitialization();
        }
    }

    public class CalendarDayTemplateSelector : DataTemplateSelector {
        private RadCalendar _calendar;

        /// <summary>
        /// For week-number buttons only, stores the parent calendar. When that calendar uses Monday
        /// and FirstFourDayWeek, it writes the ISO week number into the button text. It returns
        /// null in every case, so the default template still applies.
        /// </summary>
        public override DataTemplate SelectTemplate(object item, DependencyObject container) {
            var calendarButtonContent = item as CalendarButtonContent;
            if (calendarButtonContent != null && calendarButtonContent.ButtonType == CalendarButtonType.WeekNumber) {
                // get the parent calendar
                _calendar = container.ParentOfType<RadCalendar>();
                if (_calendar == null)
                    return null;

                if (_calendar.FirstDayOfWeek == DayOfWeek.Monday && _calendar.CalendarWeekRule == CalendarWeekRule.FirstFourDayWeek)
                    // now that we have the calendar's settings for FirstDayOfWeek and CalendarWeekRule
                    // we can display the week number in the header by ourselves
                    // thus avoiding time-consuming styling on the entire CalendarDayButton part of RadCalendar
                    calendarButtonContent.Text = CalendarUtils.GetIso8601WeekOfYear(calendarButtonContent.Date,
                                                                                    CalendarWeekRule.FirstFourDayWeek, DayOfWeek.Monday).ToString();
            }
            return null;
        }
    }

}
