// Stand-in for the Infragistics WPF 12.1 FieldSortDescription and the SortedFields collection,
// written from the way BoardToolbox calls them.
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace Infragistics.Windows.DataPresenter
{
    /// <summary>
    /// Sorts, or groups, the records of a field layout on one field.
    /// </summary>
    public class FieldSortDescription
    {
        /// <summary>The field sorted on.</summary>
        public Field Field { get; set; }

        /// <summary>The direction of the sort.</summary>
        public ListSortDirection Direction { get; set; }

        /// <summary>Whether the records are also grouped by the field.</summary>
        public bool IsGroupBy { get; set; }
    }

    /// <summary>
    /// The sorted and grouped fields of a field layout, in order of precedence. Changing it re-sorts
    /// and regroups the records.
    /// </summary>
    public class FieldSortDescriptionCollection : ObservableCollection<FieldSortDescription>
    {
        private readonly FieldLayout m_Owner;

        internal FieldSortDescriptionCollection(FieldLayout owner)
        {
            m_Owner = owner;
        }

        /// <summary>
        /// Removes the sorts that do not group, keeping the group-by ones.
        /// </summary>
        public void ClearNonGroupByFields()
        {
            for (int i = Count - 1; i >= 0; i--)
            {
                if (!this[i].IsGroupBy)
                {
                    RemoveAt(i);
                }
            }
        }

        /// <summary>Asks the grid to order its records again.</summary>
        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            base.OnCollectionChanged(e);
            m_Owner.OnSortChanged();
        }
    }
}
