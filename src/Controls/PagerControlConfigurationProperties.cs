/*
 * Concrete pager settings that add display mode, period option, the NoAll, MultiElement,
 * ShowCompleteList and Autocomplete flags, and the list of ElementToDisplay entries.
 * GetElementsList returns that list, so the inherited SingleSelectedElement searches it. The list
 * is not serialized and reads as a new empty collection until a caller assigns one.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using BoardSharedStructures;
using BoardUtilities;

namespace BoardToolbox.Controls
{
    [Serializable]
    public class PagerControlConfigurationProperties : AbstractPagerControlConfigurationProperties
    {
        /// <summary>
        /// Not written by binary serialization, so it is null after deserialization and the
        /// Elements getter then yields an empty collection.
        /// </summary>
        [NonSerialized] private ReadOnlyCollection<ElementToDisplay> _elements;

        #region modifiable serializable properties

        /// <summary>
        /// The constructor sets NoAll to false after this initializer runs, so a newly constructed
        /// instance starts with false.
        /// </summary>
        private bool _noAll = true;
        private CodeDesc _displayMode;
        private DynabarPeriodOptionsEnum _periodOption;
        private Boolean _multiElement;
        private Boolean _showCompleteList;
        private Boolean _autoComplete;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public CodeDesc DisplayMode
        {
            get { return _displayMode; }
            set
            {
                _displayMode = value;
                NotifyPropertyChanged("DisplayMode");
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public DynabarPeriodOptionsEnum PeriodOption
        {
            get { return _periodOption; }
            set
            {
                _periodOption = value;
                NotifyPropertyChanged("PeriodOption");
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public bool NoAll
        {
            get { return _noAll; }
            set
            {
                _noAll = value;
                NotifyPropertyChanged("NoAll");
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Boolean MultiElement
        {
            // The getter returns false whatever was set. The setter's value is stored in
            // _multiElement and announced, but it is not read back here. As a result, the
            // inherited SingleSelectedElement setter's MultiElement check does not stop it for
            // this type.
            get { return false; }
            set
            {
                _multiElement = value;
                NotifyPropertyChanged("MultiElement");
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Boolean ShowCompleteList
        {
            // As with MultiElement, the getter returns false and the stored _showCompleteList is
            // not read here.
            get { return false; }
            set
            {
                _showCompleteList = value;
                NotifyPropertyChanged("ShowCompleteList");
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Boolean Autocomplete
        {
            get { return _autoComplete; }
            set
            {
                _autoComplete = value;
                NotifyPropertyChanged("Autocomplete");
            }
        }
        #endregion

        public PagerControlConfigurationProperties()
        {
            // Values are set through the setters, so each raises a change notification during
            // construction.
            DisplayMode = default(CodeDesc);
            PeriodOption = default(DynabarPeriodOptionsEnum);
            NoAll = false;
            ShowCompleteList = false;
        }

        public override System.Collections.IEnumerable GetElementsList()
        {
            return Elements;
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ReadOnlyCollection<ElementToDisplay> Elements
        {
            get
            {
                // A ReadOnlyCollection cannot be changed through itself, so changing the elements
                // means assigning a whole new collection through the setter.
                if (_elements == null)
                    _elements = new ReadOnlyCollection<ElementToDisplay>(new List<ElementToDisplay>());
                return _elements;
            }
            set
            {
                _elements = value;
                NotifyPropertyChanged("Elements");
            }
        }
    }   
}
