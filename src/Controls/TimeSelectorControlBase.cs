/*
 * View-model base for time selector controls that keeps a selected date range and reads time
 * settings for the database supplied by an ITimeSelectorDelegate. ControlEventsInitialization
 * first fills empty date bounds from the entity at index 6, whose element codes are parsed as
 * years. It then starts a background query for the database's time properties, which drive the
 * Is*Enabled flags and, when weeks are active, the delegate's week rule. Element lists are loaded
 * from the current entity unless AllElements was assigned, and SetNewSelection hands picked
 * elements back through the delegate.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using BoardClientLibrary;
using BoardBaseClasses;
using BoardClientLibrary.DataStructures;
using BoardSharedStructures;
using BoardSharedStructures.BoardBaseClasses;
using BoardSilverlightSharedStructures;
using BoardUtilities;
using GalaSoft.MvvmLight;

namespace BoardToolbox.Controls
{
    public class TimeSelectorControlBase : ViewModelBase
    {
        private DateTime? _dateEnd;
        private DateTime? _dateStart;
        private List<Element> _allElements;

        /// <summary>
        /// Stays null until the CheckTimeRange worker completes; it is protected so derived
        /// controls can read the loaded settings.
        /// </summary>
        protected DBManager_TimeProperties _timeProperties;

        private readonly ITimeSelectorDelegate _timeSelectorDelegate;

        public ServerFilters ServerFilters { get; set; }

        public ClientFilters ClientFilters { get; set; }

        /// <summary>
        /// The Is*Enabled getters read _timeProperties, which stays null until the background
        /// time-range query completes, so reading them earlier returns false.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsDayEnabled
        {
            get { return _timeProperties != null && _timeProperties.ActiveDay; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsWeekEnabled
        {
            get { return _timeProperties != null && _timeProperties.ActiveWeek; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsQuarterEnabled
        {
            get { return _timeProperties != null && _timeProperties.ActiveQuarter; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DataDictionary CurrentDataDictionary
        {
            get {
                // Resolved again on every read from the delegate's current database; the result is
                // null when the database name is null or empty.
                var database = _timeSelectorDelegate.GetDatabase();
                return !string.IsNullOrEmpty(database) ? BoardContext.Current.GetDataDictionary(database) : null;
            }
        }

        #region DateStart / DateEnd

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DateTime? DateStart
        {
            get { return _dateStart; }
            set
            {
                _dateStart = value;
                RaisePropertyChanged("DateStart");
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DateTime? DateEnd
        {
            get { return _dateEnd; }
            set
            {
                _dateEnd = value;
                RaisePropertyChanged("DateEnd");
            }
        }

        #endregion

        public TimeSelectorControlBase(ITimeSelectorDelegate timeSelectorDelegate)
        {
            // The delegate is required because the members below dereference it without null
            // checks.
            if (timeSelectorDelegate == null)
            {
                throw new NotImplementedException();
            }

            _timeSelectorDelegate = timeSelectorDelegate;
        }

        public Dictionary<string, Element> ElementDict
        {
            get
            {
                // Each read rebuilds the dictionary, and ToDictionary throws if two elements share
                // a Code.
                return AllElements == null ? new Dictionary<string, Element>() : AllElements.ToDictionary(element => element.Code);
            }
        }

        public List<Element> AllElements
        {
            // When no list was assigned, every read queries all records of the current entity
            // again, and nothing is stored in _allElements.
            get { return _allElements ?? new EntityElementsList(GetEntity(), _timeSelectorDelegate.GetDatabase(), string.Empty, SearchOption.AllRecords).Elements; }

            set { _allElements = value; }
        }

        public void SetNewSelection(List<Element> elements)
        {
            // An empty list is ignored, so the existing selection stays in place.
            if (elements.Count == 0)
            {
                return;
            }

            var entityIdx = _timeSelectorDelegate.GetEntityIdx();
            var userSelection = UserSelection.Create(entityIdx, UserSelectionMode.Indexes, elements);

            _timeSelectorDelegate.ManageNewSelection(userSelection,
                                             _timeSelectorDelegate.GetDatabase(),
                                             _timeSelectorDelegate.CurrentScreenFilters,
                                             _timeSelectorDelegate.OwnerScreenObj.Guid,
                                             true);
        }

        public bool CheckIsInRange(DateTime date)
        {
            // Both bounds must be set, and both ends are inclusive; with bounds of 1 Jan 2020 and
            // 31 Dec 2020 at midnight, 10:00 on 31 Dec is later than DateEnd and returns false.
            if (!DateStart.HasValue || !DateEnd.HasValue)
            {
                return false;
            }

            if (date.CompareTo(DateStart) < 0 || date.CompareTo(DateEnd) > 0)
            {
                return false;
            }

            return true;
        }

        public Entity GetEntity()
        {
            if (CurrentDataDictionary == null)
            {
                return null;
            }

            return CurrentDataDictionary.GetEntity(_timeSelectorDelegate.GetEntityIdx());
        }

        public void TryToGetYearsFromDD()
        {
            if (CurrentDataDictionary == null)
            {
                return;
            }

            if (CurrentDataDictionary.GetEntity(6) == null)
            {
                return;
            }

            // Existing bounds are never overwritten, so this only fills an empty range.
            if (DateStart.HasValue || DateEnd.HasValue)
            {
                return;
            }
            var yearsEntity = CurrentDataDictionary.GetEntity(6);

            var yearsList = new EntityElementsList(yearsEntity, _timeSelectorDelegate.GetDatabase(), string.Empty, SearchOption.AllRecords);
            // Keyed by Idx so the minimum and maximum element indexes declared on the entity can
            // be looked up; a duplicate Idx throws here, and an index absent from the map throws
            // below.
            var elementsMap = yearsList.Elements.ToDictionary(ele => ele.Idx);
            if (elementsMap.Count == 0)
            {
                return;
            }

            // Codes are parsed as year numbers, so a minimum code of 2018 and a maximum of 2022
            // give 1 Jan 2018 to 31 Dec 2022 at midnight; a non-numeric code makes int.Parse
            // throw.
            DateStart = new DateTime(int.Parse(elementsMap[yearsEntity.ElementIdxMin].Code), 1, 1);
            DateEnd = new DateTime(int.Parse(elementsMap[yearsEntity.ElementIdxMax].Code), 12, 31);

            // The delegate is told to refresh only after both bounds are set.
            _timeSelectorDelegate.UpdateValues();
        }

        public void ControlEventsInitialization()
        {
            // The data dictionary range is tried first; the server query then runs asynchronously,
            // and on failure the dictionary lookup runs again.
            TryToGetYearsFromDD();
            CheckTimeRange();
        }

        private void CheckTimeRange()
        {
            // Calls made before a query completes start another query, since _timeProperties is
            // set only on completion.
            if (_timeProperties == null && _timeSelectorDelegate.GetDatabase() != null)
            {
                var bw = new BoardBackgroundWorker<string, DBManager_TimeProperties>();
                bw.DoWork += (o, workEvents) => workEvents.Result = BoardServerInterface.BoardServerInterface.GetTimeRange(workEvents.Argument);

                bw.RunWorkerCompleted += (o, workEvents) =>
                {
                    // A null result leaves every Is*Enabled flag false.
                    _timeProperties = workEvents.Result;
                    if (_timeProperties != null && _timeProperties.ActiveWeek)
                    {
                        _timeSelectorDelegate.SetWeekRule(CalendarUtils.WeekRulesMap[_timeProperties.FirstWeekOfTheYear]);
                    }
                };

                // On failure the years from the data dictionary are tried again, which does
                // nothing if bounds are already set.
                bw.RunWorkerFailed += (o, workEvents) => { TryToGetYearsFromDD(); };

                bw.RunWorkerAsync(_timeSelectorDelegate.GetDatabase());
            }
        }

        public Dictionary<int, bool> GetEnabledEntities()
        {
            // Passes _timeProperties as it is, which may still be null before the query completes.
            return RangeFinderUtils.GetEnabledEntities(_timeProperties);
        }
    }
}
