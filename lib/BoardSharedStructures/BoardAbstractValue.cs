using System;
using System.ComponentModel;

namespace BoardSharedStructures
{
    /// <summary>
    /// A cell of a grid: where it sits and what its row and column stand for. Notifies the
    /// changes of its properties to the grid.
    /// </summary>
    public abstract class BoardAbstractValue : INotifyPropertyChanged
    {
        private SpreadRowAttribute _rowAttribute;
        private SpreadColAttribute _columnAttribute;
        private int _rowPosition;
        private int _columnPosition;

        /// <summary>
        /// Raised when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// What the cell's row stands for.
        /// </summary>
        public SpreadRowAttribute RowAttribute
        {
            get { return _rowAttribute; }
            set { SetField(ref _rowAttribute, value, "RowAttribute"); }
        }

        /// <summary>
        /// What the cell's column stands for.
        /// </summary>
        public SpreadColAttribute ColumnAttribute
        {
            get { return _columnAttribute; }
            set { SetField(ref _columnAttribute, value, "ColumnAttribute"); }
        }

        /// <summary>
        /// Row of the cell in the layout result.
        /// </summary>
        public int RowPosition
        {
            get { return _rowPosition; }
            set { SetField(ref _rowPosition, value, "RowPosition"); }
        }

        /// <summary>
        /// Column of the cell in the layout result.
        /// </summary>
        public int ColumnPosition
        {
            get { return _columnPosition; }
            set { SetField(ref _columnPosition, value, "ColumnPosition"); }
        }

        /// <summary>
        /// Raises <see cref="PropertyChanged"/> for a property.
        /// </summary>
        public void OnPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Stores a property value and notifies the change when the value differs.
        /// </summary>
        protected void SetField<T>(ref T field, T value, string propertyName)
        {
            if (Equals(field, value))
            {
                return;
            }
            field = value;
            OnPropertyChanged(propertyName);
        }
    }
}
