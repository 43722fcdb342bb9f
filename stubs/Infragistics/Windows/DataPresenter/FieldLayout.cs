// Stand-in for the Infragistics WPF 12.1 FieldLayout, written from the way BoardToolbox calls it:
// the fields, sorting and summaries the grid uses for one kind of data item.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Infragistics.Windows.DataPresenter
{
    /// <summary>
    /// The fields of a kind of data item, with their sorting, grouping and summaries.
    /// </summary>
    public class FieldLayout
    {
        private readonly FieldCollection m_Fields;
        private readonly FieldSortDescriptionCollection m_SortedFields;
        private readonly SummaryDefinitionCollection m_SummaryDefinitions;
        private readonly FieldLayoutSettings m_Settings = new FieldLayoutSettings();
        private XamDataGrid m_Grid;

        /// <summary>
        /// The property names of the data the layout was made for; null once the description is reset.
        /// </summary>
        private string[] m_SourceDescription;

        internal FieldLayout(XamDataGrid grid, IEnumerable<string> sourceDescription)
        {
            m_Grid = grid;
            m_SourceDescription = sourceDescription.ToArray();
            m_Fields = new FieldCollection(this);
            m_SortedFields = new FieldSortDescriptionCollection(this);
            m_SummaryDefinitions = new SummaryDefinitionCollection(this);
        }

        /// <summary>The fields.</summary>
        public FieldCollection Fields
        {
            get { return m_Fields; }
        }

        /// <summary>The sorted and grouped fields, in order of precedence.</summary>
        public FieldSortDescriptionCollection SortedFields
        {
            get { return m_SortedFields; }
        }

        /// <summary>The summaries calculated over the records.</summary>
        public SummaryDefinitionCollection SummaryDefinitions
        {
            get { return m_SummaryDefinitions; }
        }

        /// <summary>The settings of this layout; unset ones come from the grid's FieldLayoutSettings.</summary>
        public FieldLayoutSettings Settings
        {
            get { return m_Settings; }
        }

        /// <summary>Whether the grid prefers this layout when data of its kind is bound again.</summary>
        public bool IsDefault { get; set; }

        /// <summary>Whether the layout has an add-new record, after falling back on the grid's settings.</summary>
        public bool AllowAddNewResolved
        {
            get { return m_Settings.AllowAddNew ?? (m_Grid != null ? m_Grid.FieldLayoutSettings.AllowAddNew : null) ?? false; }
        }

        /// <summary>
        /// Forgets which data the layout was made for, so that it is no longer picked for that data.
        /// </summary>
        public void ResetDescription()
        {
            m_SourceDescription = null;
        }

        /// <summary>
        /// Puts the settings of every field back to unset.
        /// </summary>
        public void ResetFieldSettings()
        {
            foreach (var field in m_Fields)
            {
                field.ResetSettings();
            }
        }

        /// <summary>
        /// Removes the record filters of the layout. This grid filters no records (filtering is never
        /// switched on), so there are none to remove.
        /// </summary>
        public void ResetRecordFilters()
        {
        }

        internal XamDataGrid Grid
        {
            get { return m_Grid; }
            set { m_Grid = value; }
        }

        internal bool Describes(IList<string> propertyNames)
        {
            return m_SourceDescription != null && m_SourceDescription.SequenceEqual(propertyNames);
        }

        internal void OnSortChanged()
        {
            if (m_Grid != null)
            {
                m_Grid.OnLayoutSortChanged(this);
            }
        }

        internal void OnSummariesChanged()
        {
            if (m_Grid != null)
            {
                m_Grid.OnLayoutSummariesChanged(this);
            }
        }
    }

    /// <summary>
    /// The field layouts of a grid.
    /// </summary>
    public class FieldLayoutCollection : ObservableCollection<FieldLayout>
    {
        internal FieldLayoutCollection()
        {
        }
    }
}
