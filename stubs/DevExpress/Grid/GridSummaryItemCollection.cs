// Stand-in for DevExpress's WPF grid: the group summaries of a grid control.
using System.Collections.Specialized;

namespace DevExpress.Xpf.Grid
{
    /// <summary>
    /// The summaries a grid computes for its group rows. Between BeginUpdate and EndUpdate the
    /// changes are collected and reported once, at the last EndUpdate.
    /// </summary>
    public class GridSummaryItemCollection : AssignableCollection<GridSummaryItem>
    {
        private int _updateCount;
        private bool _changedDuringUpdate;

        /// <summary>
        /// Starts collecting changes.
        /// </summary>
        public void BeginUpdate()
        {
            _updateCount++;
        }

        /// <summary>
        /// Ends collecting changes; the last call reports them, if any.
        /// </summary>
        public void EndUpdate()
        {
            if (_updateCount == 0) return;
            _updateCount--;
            if (_updateCount == 0 && _changedDuringUpdate)
            {
                _changedDuringUpdate = false;
                OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            }
        }

        /// <summary>
        /// Reports a change at once, or at the last EndUpdate while an update is open.
        /// </summary>
        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            if (_updateCount > 0)
            {
                _changedDuringUpdate = true;
                return;
            }
            base.OnCollectionChanged(e);
        }
    }
}
