// Stand-in for DevExpress's WPF grid: what a grid knows about one of its rows.
using System.ComponentModel;
using DevExpress.Xpf.Data;
using DevExpress.Xpf.Grid.Printing;

namespace DevExpress.Xpf.Grid
{
    /// <summary>
    /// One row of a grid as its cells see it: the row object, its handle and its group level.
    /// </summary>
    public class RowData : INotifyPropertyChanged
    {
        private object _row;

        /// <summary>
        /// Makes the data of a row built by a printing tree builder, in the builder's view and
        /// at the builder's level. The row object and handle are given afterwards; the stand-in
        /// reads neither <paramref name="isGroupRow"/> nor <paramref name="isPrinted"/>.
        /// </summary>
        public RowData(GridPrintingDataTreeBuilder treeBuilder, bool isGroupRow, bool isPrinted)
        {
            if (treeBuilder != null)
            {
                View = treeBuilder.View;
                Level = treeBuilder.Level;
            }
        }

        internal RowData(TableView view, int rowHandle, object row, int level)
        {
            View = view;
            RowHandle = new RowHandle(rowHandle);
            _row = row;
            Level = level;
        }

        /// <summary>
        /// Raised when a property changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The row object: for a data table, its DataRowView.
        /// </summary>
        public object Row
        {
            get { return _row; }
            set
            {
                _row = value;
                var handler = PropertyChanged;
                if (handler != null) handler(this, new PropertyChangedEventArgs("Row"));
            }
        }

        /// <summary>
        /// The row's handle in its grid; only the grid gives it.
        /// </summary>
        public RowHandle RowHandle { get; internal set; }

        /// <summary>
        /// The row's group level: 0 for the outermost group rows.
        /// </summary>
        public int Level { get; private set; }

        /// <summary>
        /// The view that shows the row.
        /// </summary>
        public TableView View { get; private set; }
    }
}
