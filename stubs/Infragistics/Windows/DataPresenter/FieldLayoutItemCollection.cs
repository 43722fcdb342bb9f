// Stand-in for the Infragistics WPF 12.1 field layout's item collections, written from the way
// BoardToolbox fills them: what a field layout holds belongs to it while it is in the collection.
using System;
using System.Collections.ObjectModel;

namespace Infragistics.Windows.DataPresenter
{
    /// <summary>
    /// Items of a <see cref="FieldLayout"/>: an item put into the collection belongs to the
    /// layout, an item taken out of it belongs to none.
    /// </summary>
    public abstract class FieldLayoutItemCollection<T> : ObservableCollection<T>
    {
        private readonly FieldLayout m_Owner;
        private readonly Action<T, FieldLayout> m_SetOwner;

        internal FieldLayoutItemCollection(FieldLayout owner, Action<T, FieldLayout> setOwner)
        {
            m_Owner = owner;
            m_SetOwner = setOwner;
        }

        /// <summary>
        /// The layout the items belong to.
        /// </summary>
        internal FieldLayout Owner
        {
            get { return m_Owner; }
        }

        /// <summary>Takes the item into this layout.</summary>
        protected override void InsertItem(int index, T item)
        {
            m_SetOwner(item, m_Owner);
            base.InsertItem(index, item);
        }

        /// <summary>Releases the item from this layout.</summary>
        protected override void RemoveItem(int index)
        {
            m_SetOwner(this[index], null);
            base.RemoveItem(index);
        }

        /// <summary>Releases every item from this layout.</summary>
        protected override void ClearItems()
        {
            foreach (var item in this)
            {
                m_SetOwner(item, null);
            }

            base.ClearItems();
        }

        /// <summary>Takes the new item into this layout and releases the old one.</summary>
        protected override void SetItem(int index, T item)
        {
            m_SetOwner(this[index], null);
            m_SetOwner(item, m_Owner);
            base.SetItem(index, item);
        }
    }
}
