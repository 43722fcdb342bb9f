/*
 * Drives a Telerik time bar that draws a sparkline of values by date and lets the user pick a date
 * range that becomes the temporal selection for the configured database. Refresh stores the
 * incoming filters on the helper time selector, chooses which client filters to read, derives
 * their temporal selection, and sets the selection range, period and visible period; UpdateValues
 * is the fallback that reads the owner screen's original selection or the selector's date bounds.
 * DisplayLayoutResult turns the executed sparkline layout into a date-to-value dictionary and sets
 * the interval levels and the entity index. _entityIdx is shared state: GetElementList and
 * DisplayLayoutResult write it, and MinZoomRange, MinSelectionRange and GetEntityIdx read it.
 */
using BoardSharedStructures;
using BoardToolbox;
using BoardUtilities.Globalization;
using BoardUtilities.StoryBoardUpdateProvider;
using BoardUtilities;
using BoardToolbox.Controls;
using BoardServerInterface;
using BoardUtilities.Settings;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using BoardSharedStructures.BoardBaseClasses;
using BoardClientLibrary.DataStructures;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.TimeBar;
using System.Windows.Input;
using Rule = BoardUtilities.StoryBoardUpdateProvider.RuleDistributedAtDayLevel;
using System.Linq.Expressions;
using HygieneStrings = BoardResources.Localizations.HygieneStrings;

namespace BoardToolbox.Controls
{
	/// <summary>
	/// Interaction logic for TimeBarControl.xaml
	/// </summary>
	public partial class TimeBarControl : BoardToolboxControlWithLayout, IRefreshableControl, INotPrintable, INotMaximizable, ITimeSelectorDelegate, ISelectingControl
	{
		/// <summary>
		/// Built once on first read: the time bar configurator and font configuration come first,
		/// then the base class's controls are copied in; later reads return the cached collection.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override BoardConfigurationControlCollection RibbonConfigurationControls
		{
			get
			{
				if (_ribbonConfigurationControls == null)
				{
					_ribbonConfigurationControls = new BoardConfigurationControlCollection
					{
						new TimeBarControlConfigurator(),
						new FontConfiguration(),
					};
					_ribbonConfigurationControls.AddRange(base.RibbonConfigurationControls);
				}
				return _ribbonConfigurationControls;
			}
		}

		/// <summary>
		/// Same lazy build as the ribbon collection, kept in a separate field so the two
		/// collections are distinct objects.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override BoardConfigurationControlCollection WindowConfigurationControls
		{
			get
			{
				if (_windowConfigurationControls == null)
				{
                    _windowConfigurationControls = new BoardConfigurationControlCollection 
					{
					    new TimeBarControlConfigurator(),
				        new FontConfiguration(),
					};
					_windowConfigurationControls.AddRange(base.WindowConfigurationControls);
				}
				return _windowConfigurationControls;
				
			}
		}

        /// <summary>
        /// Chosen in Refresh and read by UpdateWarningMessage; stays null until Refresh receives
        /// non-null client filters, and keeps its previous value when it gets null.
        /// </summary>
        private BoardSharedStructures.ClientFilters _filtersToUse;
        private BoardConfigurationControlCollection _ribbonConfigurationControls;
        private BoardConfigurationControlCollection _windowConfigurationControls;
        private List<FormattingObject> _formattingObject;
        private GenericSerializableHashtable<string, SortedDictionary<int, List<int>>> _currentUserSelections;
        /// <summary>
        /// Written by the SelectionRange setter and UpdateSelectionRange; GetElementList reads
        /// Start and End from it, so it must be set before that call.
        /// </summary>
        private SelectionRange<DateTime> _selectionRange;
        private readonly TimeSelectorControlBase _timeSelectorControl;
        private Dictionary<int, bool> _enabledEntities;
        private string _invalidSelectionMessage = string.Empty;
        /// <summary>
        /// Shared static table keyed by entity index; every lookup with _entityIdx or a layout
        /// entity throws if the key is absent.
        /// </summary>
        private static readonly Dictionary<int, ITimeBarEntityProperties> EntityProperties = RangeFinderUtils.EntityProperties;
        /// <summary>
        /// UpdateIntevals casts each integer from 0 up to the chosen maximum to IntervalsType and
        /// looks it up here, so each of those values must be a key. The interval objects are
        /// static, shared by every instance of this control.
        /// </summary>
        private static readonly Dictionary<IntervalsType,IntervalBase> IntervalsWithCustomFormatters = new Dictionary<IntervalsType, IntervalBase>
        {
            { IntervalsType.Year, new YearInterval() },
            { IntervalsType.Quarter, new QuarterInterval() },
            { IntervalsType.Month, new MonthInterval { FormatterProvider = CustomFormatterProviders.MonthFormatterProvider } },
            { IntervalsType.Week, new WeekInterval { FormatterProvider = CustomFormatterProviders.WeekFormatterProvider } },
            { IntervalsType.Day, new DayInterval { FormatterProvider = CustomFormatterProviders.DayFormatterProvider } },
        };
        /// <summary>
        /// The last original-screen temporal selection seen by
        /// OriginalScreenTemporalSelectionIsChanghed; null until that method first runs.
        /// </summary>
        private System.Tuple<DateTime, DateTime> _savedOriginalScreenTemporalSelection;
        /// <summary>
        /// Starting entity index used before any selection or layout result replaces it; it must be
        /// a key of EntityProperties for MinZoomRange to work.
        /// </summary>
        private int _entityIdx = 6;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public GenericSerializableHashtable<string, SortedDictionary<int, List<int>>> CurrentUserSelections
		{
			get
			{
                // Creates an empty table on demand, so the getter never returns null, even after
                // null is assigned.
                return _currentUserSelections ?? (_currentUserSelections = new GenericSerializableHashtable<string, SortedDictionary<int, List<int>>>());
			}
			set
			{
				_currentUserSelections = value;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public TimeBarConfigurationProperties TimeBarConfigurationProperties
		{
			get
			{
				// Throws InvalidCastException if ConfigurationProperties was set to an object of
				// another type.
				return (TimeBarConfigurationProperties)ConfigurationProperties;
			}
		}

		public override ControlConfigurationProperties ConfigurationProperties
		{
			get
			{
				return base.ConfigurationProperties;
			}
			set
			{
				base.ConfigurationProperties = value;
				// Raised so bindings to the typed TimeBarConfigurationProperties view re-read
				// after the base property changes.
				NotifyPropertyChanged("TimeBarConfigurationProperties");
			}
		}

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public SelectionRange<DateTime> SelectionRange
		{
			get
			{
				return _selectionRange;
			}
			set
			{
				// Before the new range is stored, dynamic temporal selections for the database are
				// removed and the remaining temporal selections are emptied, so the new range
				// replaces the old one instead of adding to it.
				if (CurrentScreenFilters.Selections[TimeBarConfigurationProperties.SelectedDatabase] != null)
				{
					List<BoardSharedStructures.UserSelection> lstUserSelections = new List<UserSelection>();
					// Copied into a list first so RemoveAll does not mutate the selection list
					// while it is still being enumerated.
					lstUserSelections.AddRange(CurrentScreenFilters.GetTemporalUserSelections(TimeBarConfigurationProperties.SelectedDatabase).OfType<DynamicUserSelection>());
					CurrentScreenFilters.Selections[TimeBarConfigurationProperties.SelectedDatabase].RemoveAll(lstUserSelections.Contains);
                    foreach (UserSelection userSelection in CurrentScreenFilters.GetTemporalUserSelections(TimeBarConfigurationProperties.SelectedDatabase).Where(i => i.HasElements))
					{
						userSelection.ElementsList.Clear();
					}
				}
				_selectionRange = value;
				// Must follow the assignment above, because GetElementList reads _selectionRange
				// and also updates _entityIdx.
				_timeSelectorControl.SetNewSelection(GetElementList());
			}
		}

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public TimeSpan MinZoomRange
        {
            get
            {
                // Follows _entityIdx, so its value changes after GetElementList or
                // DisplayLayoutResult updates the index.
                return EntityProperties[_entityIdx].GetMinZoomRange();
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public TimeSpan MinSelectionRange
        {
            get
            {
                return EntityProperties[_entityIdx].GetMinSelectionRange();
            }
        }


        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Dictionary<int, bool> EnabledEntities
        {
            get
            {
                // The dictionary fetched from the time selector on first read is kept for the life
                // of the control.
                return _enabledEntities ?? (_enabledEntities = _timeSelectorControl.GetEnabledEntities());
            }
        }

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override List<FormattingObject> FormattingObject
		{
			get
			{
				// Every read clears the list and adds the same three entries again, so whatever
				// the setter stored is replaced on the next get.
				if (_formattingObject == null)
					_formattingObject = new List<FormattingObject>();
				_formattingObject.Clear();
				_formattingObject.Add(new FormattingObject("Items", Localize.Me("Items")));
				_formattingObject.Add(new FormattingObject("Groups", Localize.Me("Groups")));
				_formattingObject.Add(new FormattingObject("SelectionThumb", Localize.Me("Selection Thumb")));
				return _formattingObject;
			}
			set
			{
				_formattingObject = value;
			}
		}

		protected TimeSelectorControlBase TimeSelectorControl
		{
			get
			{
				return _timeSelectorControl;
			}
		}

		public TimeBarControl()
        {
			// Replaces Telerik's static manager, which affects every Telerik control in the
			// process; each new TimeBarControl installs a fresh one.
			Telerik.Windows.Controls.LocalizationManager.Manager = new CustomLocalizationManager();

			ConfigurationProperties = new TimeBarConfigurationProperties();
			// The selector receives this control as its delegate and is created before
			// InitializeComponent.
			_timeSelectorControl = new TimeSelectorControlBase(this);
            InitializeComponent();
		}

		private void TimeBar_MouseWheel(object sender, MouseWheelEventArgs e)
		{
			// Marking wheel events handled stops later handlers on the route from acting on them.
			e.Handled = true;
		}

		protected override void OnInitialized(EventArgs e)
		{
			base.OnInitialized(e);
			// Subscribed here and removed in Dispose.
			TimeBar.MouseWheel += TimeBar_MouseWheel;
		}

		public override void Dispose()
		{
			base.Dispose();
			TimeBar.MouseWheel -= TimeBar_MouseWheel;
		}
		
        public List<Element> GetElementList()
		{
			DateTime startDate = _selectionRange.Start;
			DateTime endDate = _selectionRange.End;

			// Side effect: recomputes _entityIdx from the range and the enabled entities before
			// elements are looked up.
			_entityIdx = DateTimeExtensions.GetEntityIdxForSelection(startDate, endDate, EnabledEntities);

			Dictionary<string, Element> elementDict = _timeSelectorControl.ElementDict;
			// Returns an empty list when the selector has no elements yet.
			if (elementDict.Count == 0)
				return new List<Element>();

			return RangeFinderUtils.GetElements(startDate, endDate, _entityIdx, elementDict);
		}

        public override CoreLayout GetLayoutToAddToLayoutProxy()
        {
            // Requires Layout to be a SparklineLayout, since the result of the as cast is used
            // without a check.
            var sparklineLayout = Layout as SparklineLayout;
            sparklineLayout.SetDDandElementListFactory(_timeSelectorControl.CurrentDataDictionary,
                                                   new EntityElementsListFactory());
			// Rewrites the selector's client filters for the database so they keep only
			// non-temporal selections before the layout is built.
			List<BoardSharedStructures.UserSelection> nonTemporalSelections = new List<UserSelection>();
			if (_timeSelectorControl.ClientFilters != null)
			{
                nonTemporalSelections.AddRange(_timeSelectorControl.ClientFilters.GetNonTemporalUserSelections(TimeBarConfigurationProperties.SelectedDatabase));
				_timeSelectorControl.ClientFilters.Selections[TimeBarConfigurationProperties.SelectedDatabase] = new List<BoardSharedStructures.UserSelection>();
                _timeSelectorControl.ClientFilters.Selections[TimeBarConfigurationProperties.SelectedDatabase].AddRange(nonTemporalSelections);
			}

            return sparklineLayout.GetLayoutToExecute();
        }

        protected override void DisplayLayoutResult()
        {
            // The placeholder is hidden even on every early return below.
            placeHolder.Visibility = Visibility.Hidden;
            if (Result == null || Layout == null)
                return;
            // The first row entity must have time bar properties; otherwise the failure message is
            // shown and nothing is drawn.
            if (!EntityProperties.ContainsKey(Layout.CoreLayout.ByRowIdx[0]))
            {
                IsRenderFailedMessage = Localize.Me("Timebar cannot represent selected entity.");
                return;
            }
            var builder = new DefaultDataTableBuilder();
            BoardDataTable dataTable = builder.BuildDataStructure(null, Layout.CoreLayout, Result, null, null, null, null);

            // Any missing piece (no rows, no value column for the layout's cube, no entity column)
            // leaves the sparkline unchanged.
            if (dataTable.Rows.Count == 0) return;
            int valueColumnIndex = GetColumnIndexByBlock(dataTable, ((SparklineLayout)Layout).ValueCubeId);
            if (valueColumnIndex == -1) 
                return;
            int entitiesColumnIndex = GetColumnIndexByLTVGValue(dataTable, LTVGenum.Entity);
            if (entitiesColumnIndex == -1)
                return;

            // Only interval levels up to the entity's maximum detail are offered.
            UpdateIntevals(EntityProperties[Layout.CoreLayout.ByRowIdx[0]].GetMaxDetail());
            var dataDictionary = new Dictionary<DateTime, double>();
            // The index is updated before the notifications so bindings re-read MinZoomRange and
            // MinSelectionRange for the new entity.
            _entityIdx = Layout.CoreLayout.ByRowIdx[0];
            NotifyPropertyChanged("MinZoomRange");
            NotifyPropertyChanged("MinSelectionRange");
            // ToDictionary throws if two elements share the same Idx.
            var elements = _timeSelectorControl.AllElements.ToDictionary(el => el.Idx);
            foreach(DataRow row in dataTable.Rows)
            {
                // Each row's element code is converted to a date; rows that land on the same date
                // are summed, e.g. values 10 and 5 for one date give 15.
                DateTime rowDate =  EntityProperties[Layout.CoreLayout.ByRowIdx[0]].GetDateTimeForSparkline(elements[((BoardDataViewValue)row[entitiesColumnIndex]).RowAttribute.ElementIdx].Code);
                if (!dataDictionary.ContainsKey(rowDate))
                    dataDictionary.Add(rowDate, (double)((BoardDataViewValue)row[valueColumnIndex]).OriginalValue);
                else
                    dataDictionary[rowDate] += (double)((BoardDataViewValue)row[valueColumnIndex]).OriginalValue;
            }
            SparkLine.ItemsSource = dataDictionary;
            UpdateWarningMessage();
        }

	    private void UpdateWarningMessage()
	    {
	        // Reads the filters chosen in Refresh. If the selection is shorter than
	        // MinSelectionRange, Compare returns 1 and the message is set: a 3-day selection with
	        // a 7-day minimum shows it. When there is no temporal selection, the field is already
	        // empty from the previous reset, so the message is cleared.
	        Tuple<DateTime, DateTime> temporalSelection = GetTemporalSelection(_filtersToUse);
	        if (temporalSelection != null)
	        {
	            _invalidSelectionMessage = (TimeSpan.Compare(MinSelectionRange, temporalSelection.Item2 - temporalSelection.Item1) > 0)
                                               ? Localize.Me("The Timebar's detail level is not sufficient to represent the current selection.")
                                               : String.Empty;
	        }
            IsRenderFailedMessage = _invalidSelectionMessage;
            // Reset so the next call starts from an empty message.
            _invalidSelectionMessage = string.Empty;
	    }

        private int GetColumnIndexByBlock(BoardDataTable table, Guid blockID)
        {
            return GetColumIndex(table, colAttr => colAttr.BlockID == blockID);
        }

        private static int GetColumnIndexByLTVGValue(BoardDataTable table, LTVGenum LTVGValue)
        {
            return GetColumIndex(table, colAttr => colAttr.LTVGtype == LTVGValue);
        }

        /// <summary>
        /// Reads column attributes only from the first row; returns -1 when the table has no rows
        /// or no column matches.
        /// </summary>
        private static int GetColumIndex(BoardDataTable table, Func<SpreadColAttribute, bool> function)
        {
            if (table.Rows.Count == 0)
                return -1;
            for (int i = 0; i < table.Columns.Count; i++)
                if (function(((BoardDataViewValue)table.Rows[0][i]).ColumnAttribute))
                    return i;
            return -1;
        }

        public override Layout GetDefaultLayout()
        {
            var layout = new SparklineLayout(OwnerScreenObj == null ? null : OwnerScreenObj.DefaultDatabase);
            // The default layout puts entity 1 on rows, against the owner screen's default
            // database when a screen exists.
            layout.CoreLayout.AddEntityByRow(1);
            return layout;
        }

		public override void Accept(IBoardToolboxVisitor visitor)
		{
			visitor.Visit(this);
		}

		public override string GetObjectFriendlyName
		{
			get { return Localize.Me("TimeBar"); }
		}

		/// <summary>
		/// Only changes to ShowInactive trigger a recompute of selection and periods.
		/// </summary>
		protected override void ConfigurationPropertiesPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "ShowInactive")
			{
				UpdateValues();
			}
		}

		public override void ControlEventsInitialization()
		{
			base.ControlEventsInitialization();
			// Month is the starting maximum detail, so the loop adds each level from 0 up to
			// Month.
			UpdateIntevals(IntervalsType.Month);
         	_timeSelectorControl.ControlEventsInitialization();
		}

		private void UpdateIntevals(IntervalsType maxDetail)
		{
			TimeBar.Intervals.Clear();
			for (int i = 0; i <= (int)maxDetail; i++)
			{
				TimeBar.Intervals.Add(IntervalsWithCustomFormatters[(IntervalsType)i]);
			}
		}

		private void UpdatePeriod(DateTime dateStart, DateTime dateEnd)
		{
			TimeBar.PeriodStart = dateStart;
			TimeBar.PeriodEnd = dateEnd;
		}

		private void UpdateVisiblePeriod(DateTime dateStart, DateTime dateEnd)
		{
			TimeBar.VisiblePeriodStart = dateStart;
			TimeBar.VisiblePeriodEnd = dateEnd;
		}

        private void UpdateSelectionRange(DateTime dateStart, DateTime dateEnd)
		{
			// Sets the field directly, bypassing the SelectionRange setter, so existing selections
			// are not cleared and the selector is not updated; only the change notification is
			// raised.
			_selectionRange = new SelectionRange<DateTime>(dateStart, dateEnd);
            NotifyPropertyChanged("SelectionRange");
		}

		private Tuple<DateTime, DateTime> GetTemporalSelection(BoardSharedStructures.ClientFilters filters)
		{
			// Passes a callback that runs ExecuteSelection on the same filters and database, for
			// RangeFinderUtils to call.
			return RangeFinderUtils.GetTemporalSelection(filters, _timeSelectorControl.ServerFilters, GetDatabase(), _timeSelectorControl.CurrentDataDictionary, new EntityElementsListFactory(), ()=>BoardServerInterface.BoardServerInterface.ExecuteSelection(filters, GetDatabase(), null));
		}

		public void UpdateValues()
		{
			// Needs OwnerScreenObj to be non-null.
			var temporalSelection = GetTemporalSelection(OwnerScreenObj.OriginalSelection);
			if (temporalSelection == null)
			{
                // Falls back to the selector's date bounds, with a day added to the end so the
                // last day is included; missing bounds become DateTime.MinValue.
                UpdateSelectionRange(_timeSelectorControl.DateStart.GetValueOrDefault(), _timeSelectorControl.DateEnd.GetValueOrDefault().AddDays(1));
				UpdatePeriod(_timeSelectorControl.DateStart ?? DateTime.MinValue, (_timeSelectorControl.DateEnd ?? DateTime.MinValue).AddDays(1));
				UpdateVisiblePeriod(_timeSelectorControl.DateStart ?? DateTime.MinValue, (_timeSelectorControl.DateEnd ?? DateTime.MinValue).AddDays(1));
				return;
			}

			UpdateSelectionRange(temporalSelection.Item1, temporalSelection.Item2);
			if (!TimeBarConfigurationProperties.ShowInactive)
			{
				UpdateVisiblePeriod(temporalSelection.Item1, temporalSelection.Item2);
				UpdatePeriod(temporalSelection.Item1, temporalSelection.Item2);
			}
			else
			{
			    // With ShowInactive, the view is padded by 20 days on each side, so a 10-day
			    // selection appears in a 50-day window, and the period spans the selector's full
			    // date range.
			    UpdateVisiblePeriod(temporalSelection.Item1.AddDays(-20), temporalSelection.Item2.AddDays(20));
			    UpdatePeriod(_timeSelectorControl.DateStart.GetValueOrDefault(), _timeSelectorControl.DateEnd.GetValueOrDefault().AddDays(1));
			}
		}
     
        public void SetWeekRule(System.Globalization.CalendarWeekRule rule)
        {
            // Changes the shared static week properties for every instance; the first day of the
            // week is set to Sunday whatever rule is passed.
            var weekProperties = (WeekProperties)EntityProperties[8];
            weekProperties.SetWeekRule(rule);
            weekProperties.SetFirstDayOfWeek(DayOfWeek.Sunday);
        }

		public string GetDatabase()
		{
			return TimeBarConfigurationProperties.SelectedDatabase;
		}

        public int GetEntityIdx()
        {
            return _entityIdx;
        }

        /// <summary>
        /// Returns true on the first call and whenever either bound differs from the saved pair,
        /// storing the new pair; returns false only when both bounds match.
        /// </summary>
        private bool OriginalScreenTemporalSelectionIsChanghed(System.Tuple<System.DateTime, System.DateTime> temporalSelection)
        {
            if (_savedOriginalScreenTemporalSelection == null)
            {
                _savedOriginalScreenTemporalSelection = temporalSelection;
                return true;
            }
            if (_savedOriginalScreenTemporalSelection.Item1 == temporalSelection.Item1 &&
                _savedOriginalScreenTemporalSelection.Item2 == temporalSelection.Item2)
            {
                return false;
            }
            _savedOriginalScreenTemporalSelection = temporalSelection;
            return true;
        }

        public void Refresh(BoardSharedStructures.ClientFilters clientFilters, BoardSharedStructures.ServerFilters serverFilters)
		{
		    this._timeSelectorControl.ServerFilters = serverFilters;
			this._timeSelectorControl.ClientFilters = clientFilters;

            // A database entry that exists but is null makes the control fall back to the screen's
            // current filters.
            if (clientFilters != null && clientFilters.Selections.ContainsKey(TimeBarConfigurationProperties.SelectedDatabase) && clientFilters.Selections[TimeBarConfigurationProperties.SelectedDatabase] == null)
            {
                _filtersToUse = CurrentScreenFilters;
            }
            else if (clientFilters != null)
            {
                _filtersToUse = clientFilters;
            }
            Tuple<DateTime, DateTime> temporalSelection = GetTemporalSelection(_filtersToUse);
            if (temporalSelection != null)
            {
                UpdateSelectionRange(temporalSelection.Item1, temporalSelection.Item2);
                var originalScreenTemporalSelection = GetTemporalSelection(OwnerScreenObj.OriginalSelection);
                // Period and visible period are reset only when ShowInactive is off and the
                // original screen selection has changed, so repeated refreshes with the same
                // original selection leave the current view as it is.
                if(originalScreenTemporalSelection != null && !TimeBarConfigurationProperties.ShowInactive)
                    if(OriginalScreenTemporalSelectionIsChanghed(originalScreenTemporalSelection))
                    {
                        UpdatePeriod(originalScreenTemporalSelection.Item1, originalScreenTemporalSelection.Item2);
                        UpdateVisiblePeriod(originalScreenTemporalSelection.Item1, originalScreenTemporalSelection.Item2);
                    }
            }
            else
            {
                // With no temporal selection in the chosen filters, the period is rebuilt from the
                // original selection or the selector's bounds.
                UpdateValues();
            }
		}
	}

    /// <summary>
    /// Returns the Board translation when the key is in its localization provider, and Telerik's
    /// own string otherwise.
    /// </summary>
    internal class CustomLocalizationManager : Telerik.Windows.Controls.LocalizationManager
	{
		public override string GetStringOverride(string key)
		{
            return BoardUtilities.Globalization.LocalizationManager.LocalizationProvider.ContainsKey(key) ? Localize.Me(key) : base.GetStringOverride(key);
		}
	}
}
