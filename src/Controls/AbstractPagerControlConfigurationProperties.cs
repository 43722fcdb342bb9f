/*
 * Holds the serializable settings of a pager control: font formatting, the chosen database and
 * entity, the element selection, client and server filters, and a procedure to run on selection.
 * Font family, style, weight and foreground each keep a non-serialized object field and a
 * serialized name string. Both fields and a default name go to the inherited GetPropertyValue and
 * SetPropertyValue. Every other setter stores its value and raises NotifyPropertyChanged.
 * SelectedEntity resolves SelectedEntityIdx against the data dictionary of SelectedDatabase.
 * SingleSelectedElement searches GetElementsList, which a subclass must override because the
 * version here throws.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;
using BoardBaseClasses;
using BoardSharedStructures;
using BoardUtilities;

namespace BoardToolbox.Controls
{
    /// <summary>
    /// Binary serialization writes every field not marked NonSerialized, so the four formatting
    /// objects are dropped and only their name strings and the plain values are kept.
    /// </summary>
    [Serializable]
    public class AbstractPagerControlConfigurationProperties : ControlConfigurationProperties
    {
        /// <summary>
        /// These three names and _defaultForeground are passed as the last argument of
        /// GetPropertyValue in the matching getters.
        /// </summary>
        const String _defaultFontFamily = "Tahoma";
        private const string _defaultFontStyle = "Normal";
        private const string _defaultFontWeight = "Normal";
        /// <summary>
        /// After binary deserialization these object fields hold null, because NonSerialized fields
        /// are not restored; only the paired name string survives.
        /// </summary>
        [NonSerialized] private Object _fontFamily;
        string _fontFamilyName;
        [NonSerialized] private Object _fontStyle;
        string _fontStyleName;
        [NonSerialized] private Object _fontWeight;
        string _fontWeightName;
        [NonSerialized] private Object _foreground;
        string _foregroundName;

        double _fontSize = 11;
        /// <summary>
        /// The string form of the black WPF brush, used as the default name for Foreground.
        /// </summary>
        private readonly String _defaultForeground = Brushes.Black.ToString();
        /// <summary>
        /// The value -1 means no entity: SelectedEntity returns null for it, and assigning a null
        /// SelectedEntity writes -1 back.
        /// </summary>
        int _selectedEntityIdx = -1;

        private Procedures.PagerTriggerCoreProcedure m_OnSelectCoreProcedure;
        private string _selectedDatabase;
        private bool _showNavigation = true;
        private bool _showDbName;
        private bool _showEntityName;

        #region procedures
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Procedures.PagerTriggerCoreProcedure OnSelectCoreProcedure
        {
            get { return m_OnSelectCoreProcedure; }
            set
            {
                m_OnSelectCoreProcedure = value;
                NotifyPropertyChanged("OnSelectCoreProcedure");
            }
        }
        #endregion

        #region  serializable properties
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [IsFormattingSetting]
        public FontFamily FontFamily
        {
            get { return (FontFamily)GetPropertyValue(ref _fontFamily, typeof(FontFamily), _fontFamilyName, _defaultFontFamily); }
            set { SetPropertyValue(ref _fontFamily, ref _fontFamilyName, value, "FontFamily"); }
        }

        [IsFormattingSetting]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public double FontSize
        {
            get { return _fontSize; }
            set
            {
                _fontSize = value;
                NotifyPropertyChanged("FontSize");
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [IsFormattingSetting]
        public FontStyle FontStyle
        {
            get { return (FontStyle)GetPropertyValue(ref _fontStyle, typeof(FontStyle), _fontStyleName, _defaultFontStyle); }
            set { SetPropertyValue(ref _fontStyle, ref _fontStyleName, value, "FontStyle"); }
        }

        [IsFormattingSetting]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public FontWeight FontWeight
        {
            get { return (FontWeight)GetPropertyValue(ref _fontWeight, typeof(FontWeight), _fontWeightName, _defaultFontWeight); }
            set { SetPropertyValue(ref _fontWeight, ref _fontWeightName, value, "FontWeight"); }
        }

        [IsFormattingSetting]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Brush Foreground
        {
            get { return (Brush)GetPropertyValue(ref _foreground, typeof(Brush), _foregroundName, _defaultForeground); }
            set { SetPropertyValue(ref _foreground, ref _foregroundName, value, "Foreground"); }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public int InitialSelectedElementIdx
        {
            get { return _InitialSelectedElementIdx; }
            set
            {
                _InitialSelectedElementIdx = value;
                NotifyPropertyChanged("InitialSelectedElementIdx");
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ClientFilters ClientFilters
        {
            get { return _clientFilters; }
            set
            {
                _clientFilters = value;
                NotifyPropertyChanged("ClientFilters");
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ServerFilters ServerFilters
        {
            get { return _serverFilters; }
            set
            {
                _serverFilters = value;
                NotifyPropertyChanged("ServerFilters");
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public bool ShowDbName
        {
            get { return _showDbName; }
            set
            {
                _showDbName = value;
                NotifyPropertyChanged("ShowDbName");
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public bool ShowEntityName
        {
            get { return _showEntityName; }
            set
            {
                _showEntityName = value;
                NotifyPropertyChanged("ShowEntityName");
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public bool ShowNavigation
        {
            get { return _showNavigation; }
            set
            {
                _showNavigation = value;
                NotifyPropertyChanged("ShowNavigation");
            }
        }


        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public String SelectedDatabase
        {
            get
            {
                // Reading the property copies the current screen's DefaultDatabase into the field
                // when it is null or empty. No notification is raised. Once filled, later screen
                // changes do not replace it.
                if (string.IsNullOrEmpty(_selectedDatabase) && BoardContext.Current.CurrentScreen != null)
                {
                    _selectedDatabase = BoardContext.Current.CurrentScreen.DefaultDatabase;
                }
                return _selectedDatabase;
            }
            set
            {
                _selectedDatabase = value;
                NotifyPropertyChanged("SelectedDatabase");
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public virtual Int32 SelectedEntityIdx
        {
            get { return _selectedEntityIdx; }
            // Three names are raised because SelectedEntity and MoreAggregateEntities are both
            // computed from this index.
            set
            {
                _selectedEntityIdx = value;
                NotifyPropertyChanged("SelectedEntity");
                NotifyPropertyChanged("SelectedEntityIdx");
                NotifyPropertyChanged("MoreAggregateEntities");
            }
        }

        public List<Entity> MoreAggregateEntities
        {
            get
            {
                // Returns null when no entity resolves, so bindings must accept a null list.
                if (SelectedEntity != null)
                    return SelectedEntity.MoreAggregate_EnabledOnly;
                return null;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Element SingleSelectedElement
        {
            get
            {
                // An exact single selection wins; otherwise TunedElementIdx is used only when
                // above 0, so 0 counts as none. For example, with SelectedElementsIdx [5, 7] and
                // TunedElementIdx 3, element 3 is looked up. With [4], element 4 is looked up
                // whatever TunedElementIdx holds.
                var selectItem = -1;
                if (SelectedElementsIdx.Count == 1)
                    selectItem = SelectedElementsIdx[0];
                else if (TunedElementIdx > 0)
                    selectItem = TunedElementIdx;
                else
                    return null;

                // A linear search on Idx; the getter returns null when no element in the list
                // carries the chosen index.
                foreach (Element el in GetElementsList())
                    if (el.Idx == selectItem)
                        return el;
                         
                return null;
            }
            set
            {
                // Returns without any change or notification when the instance is a
                // PagerControlConfigurationProperties whose MultiElement reads true.
                if (this is PagerControlConfigurationProperties && ((PagerControlConfigurationProperties)this).MultiElement)
                    return;
                
                // Setting null leaves an empty selection, so the getter then falls back to
                // TunedElementIdx.
                SelectedElementsIdx.Clear();
                if (value != null)
                    SelectedElementsIdx.Add(value.Idx);

                NotifySelectedElementsChanged();
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Entity SelectedEntity
        {
            get
            {
                // Each guard returns null instead of throwing: no index, no database list, a
                // database not in the list, or a dictionary with no entities.
                if (_selectedEntityIdx == -1)
                    return null;
                if (BoardContext.Current.AvailableDatabases == null || string.IsNullOrEmpty(SelectedDatabase) || !BoardContext.Current.AvailableDatabases.Contains(SelectedDatabase))
                    return null;
                if (BoardContext.Current.GetDataDictionary(SelectedDatabase).Entities.Count == 0)
                    return null;
                // A stale index is silently replaced by the first normal entity; with no normal
                // entity there is none. No change notification is raised for the replacement.
                if (!BoardContext.Current.GetDataDictionary(SelectedDatabase).Entities.ContainsKey(SelectedEntityIdx))
                {
                    if (BoardContext.Current.GetDataDictionary(SelectedDatabase).Entities_Normal.Count == 0)
                        return null;
                    _selectedEntityIdx = BoardContext.Current.GetDataDictionary(SelectedDatabase).Entities_Normal[0].Idx;
                }
                return BoardContext.Current.GetDataDictionary(SelectedDatabase).Entities[SelectedEntityIdx];
            }
            set
            {
                // Both branches go through SelectedEntityIdx, so its three notifications are
                // raised even when clearing.
                if (value == null)
                {
                    SelectedEntityIdx = -1;
                    return;
                }
                SelectedEntityIdx = value.Idx;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Int32 TunedElementIdx
        {
            get { return _tunedElementIdx; }
            set
            {
                _tunedElementIdx = value;
                NotifyPropertyChanged("TunedElementIdx");
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<Int32> SelectedElementsIdx
        {
            get
            {
                // The getter never returns null; a null assigned through the setter is replaced by
                // a new empty list on the next read.
                if (_selectedElementsIdx == null)
                    _selectedElementsIdx = new List<Int32>();
                return _selectedElementsIdx;
            }
            set
            {
                // Only whole-list assignment notifies. Adding to or removing from the returned
                // list raises nothing until NotifySelectedElementsChanged is called, as the
                // SingleSelectedElement setter does.
                _selectedElementsIdx = value;
                NotifySelectedElementsChanged();
            }
        }

        public virtual System.Collections.IEnumerable GetElementsList()
        {
            // SingleSelectedElement calls this, so its getter throws on any type that does not
            // override it.
            throw new NotImplementedException();
        }


        private List<Int32> _selectedElementsIdx;
        private BoardSharedStructures.ServerFilters _serverFilters;
        private Int32 _tunedElementIdx;
        private BoardSharedStructures.ClientFilters _clientFilters;
        private Int32 _InitialSelectedElementIdx;
        #endregion


        /// <summary>
        /// Both names are raised together because SingleSelectedElement is derived from
        /// SelectedElementsIdx.
        /// </summary>
        public void NotifySelectedElementsChanged()
        {
            NotifyPropertyChanged("SelectedElementsIdx");
            NotifyPropertyChanged("SingleSelectedElement");
        }

    }
}
