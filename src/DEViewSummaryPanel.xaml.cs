using System.Collections.Generic;
using System.Windows.Controls;
using BoardBaseClasses;
using BoardSharedStructures;
using BoardUtilities.Globalization;

namespace BoardToolbox
{
    /// <summary>
    /// Implementation of a summary panel (data view control or outlook calendar control)
    /// </summary>
    public partial class DEViewSummaryPanel : BoardBaseControl
    {
        public DEViewSummaryPanel()
        {
            InitializeComponent();
        }

        public IEnumerable<BoardDataViewValue> Values
        {
            get { return _values; }
            set
            {
                _values = value;
                // Raises change notification so bindings on Values refresh; Layout raises none.
                NotifyPropertyChanged("Values");
            }
        }
        public Layout Layout { get; set; }
    
        /// <summary>
        /// Sets new values to be displayed
        /// </summary>
        /// <param name="values">new collection of values</param>
        /// <param name="layout">layout of the new displayed control (e.g. <see cref="Layout"/>)</param>
        public void SetNewSummaryValues(IEnumerable<BoardDataViewValue> values, Layout layout)
        {
            // Layout is set before Values, so handlers reacting to the Values change already see
            // the new layout.
            Layout = layout;
            Values = values;
        }

        private IEnumerable<BoardDataViewValue> _values;
    }
}
