// Stand-in for DevExpress's WPF grid: the columns of a grid control.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;

namespace DevExpress.Xpf.Grid
{
    /// <summary>
    /// The columns of a grid control, in the order they were added.
    /// </summary>
    public class GridColumnCollection : ObservableCollection<GridColumn>
    {
        /// <summary>
        /// Replaces every column with <paramref name="columns"/>, as one change.
        /// </summary>
        public void Assign(IEnumerable<GridColumn> columns)
        {
            CheckReentrancy();
            var newColumns = columns == null ? new List<GridColumn>() : columns.ToList();
            Items.Clear();
            foreach (var column in newColumns)
            {
                Items.Add(column);
            }
            OnPropertyChanged(new PropertyChangedEventArgs("Count"));
            OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }
    }
}
