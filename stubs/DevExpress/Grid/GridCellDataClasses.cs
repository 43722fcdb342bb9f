// Stand-in for DevExpress's WPF grid: the data contexts of a grid's headers, cells and editors.
using System.ComponentModel;

namespace DevExpress.Xpf.Grid
{
    /// <summary>
    /// The data of something that belongs to a column, such as its header.
    /// </summary>
    public class GridColumnData : INotifyPropertyChanged
    {
        /// <summary>
        /// Raised when a property changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The column.
        /// </summary>
        public ColumnBase Column { get; set; }

        /// <summary>
        /// Raises PropertyChanged.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    /// <summary>
    /// The data of a cell: its column, its row and the value it shows.
    /// </summary>
    public class GridCellData : GridColumnData
    {
        private object _value;

        /// <summary>
        /// The cell's row.
        /// </summary>
        public RowData RowData { get; set; }

        /// <summary>
        /// The value the cell shows; setting it changes what shows, not the row.
        /// </summary>
        public object Value
        {
            get { return _value; }
            set
            {
                _value = value;
                OnPropertyChanged("Value");
            }
        }
    }

    /// <summary>
    /// The data of a cell whose editor is open: the editor's DataContext.
    /// </summary>
    public class EditGridCellData : GridCellData
    {
    }

    /// <summary>
    /// The data of a group summary shown under a column in a group row.
    /// </summary>
    public class GridGroupSummaryColumnData : GridColumnData
    {
        /// <summary>
        /// The group row.
        /// </summary>
        public RowData GroupRowData { get; set; }

        /// <summary>
        /// The view that shows the group row.
        /// </summary>
        public TableView View { get; set; }
    }

    /// <summary>
    /// The data of a view's column headers.
    /// </summary>
    public class HeadersData
    {
        /// <summary>
        /// The view whose headers these are.
        /// </summary>
        public TableView View { get; set; }
    }
}
