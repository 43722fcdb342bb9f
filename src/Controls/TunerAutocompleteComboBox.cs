/*
 * An autocomplete combo box that passes the typed filter text to a callback supplied by the caller
 * instead of filtering itself.
 */
using BoardClientLibrary;
using BoardServerInterface;
using BoardSharedStructures;
using System;
using System.Windows.Threading;
using System.Windows.Controls.Primitives;

namespace BoardToolbox.Controls
{
    public class TunerAutocompleteComboBox : AutocompleteComboBox
    {
        public delegate void FilterDelegate(string filterText);

        FilterDelegate m_filterCallback;

        public FilterDelegate FilterCallback
        {
            get { return m_filterCallback; }
            set { m_filterCallback = value; }
        }

        /// <summary>
        /// If no callback is assigned, typing filters nothing.
        /// </summary>
        protected override void Filter(string filterText)
        {
            if(FilterCallback != null)
                FilterCallback(filterText);
        }
    }
}
