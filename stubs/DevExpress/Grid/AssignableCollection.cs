// Stand-in for DevExpress's WPF grid: the base of the grid's collections that can be filled anew
// in one change.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;

namespace DevExpress.Xpf.Grid
{
    /// <summary>
    /// A collection whose items can all be replaced as one change.
    /// </summary>
    public abstract class AssignableCollection<T> : ObservableCollection<T>
    {
        /// <summary>
        /// Replaces every item with <paramref name="items"/>, as one change.
        /// </summary>
        public void Assign(IEnumerable<T> items)
        {
            CheckReentrancy();
            var newItems = items == null ? new List<T>() : items.ToList();
            Items.Clear();
            foreach (var item in newItems)
            {
                Items.Add(item);
            }
            OnPropertyChanged(new PropertyChangedEventArgs("Count"));
            OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }
    }
}
