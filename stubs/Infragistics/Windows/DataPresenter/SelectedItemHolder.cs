// Stand-in for the Infragistics WPF 12.1 selection holder of the data grid, written from the way
// BoardToolbox reads it.
using System.Collections;
using System.Collections.Generic;

namespace Infragistics.Windows.DataPresenter
{
    /// <summary>
    /// What is selected in a grid.
    /// </summary>
    public class SelectedItemHolder
    {
        private readonly SelectedCellCollection m_Cells = new SelectedCellCollection();

        internal SelectedItemHolder()
        {
        }

        /// <summary>The selected cells, in the order they were selected.</summary>
        public SelectedCellCollection Cells
        {
            get { return m_Cells; }
        }
    }

    /// <summary>
    /// The selected cells of a grid.
    /// </summary>
    public class SelectedCellCollection : IEnumerable<Cell>
    {
        private readonly List<Cell> m_Cells = new List<Cell>();

        internal SelectedCellCollection()
        {
        }

        /// <summary>The number of selected cells.</summary>
        public int Count
        {
            get { return m_Cells.Count; }
        }

        /// <summary>Enumerates the selected cells.</summary>
        public IEnumerator<Cell> GetEnumerator()
        {
            return m_Cells.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        internal bool Add(Cell cell)
        {
            if (m_Cells.Contains(cell))
            {
                return false;
            }

            m_Cells.Add(cell);
            return true;
        }

        internal bool Remove(Cell cell)
        {
            return m_Cells.Remove(cell);
        }

        internal List<Cell> Clear()
        {
            var removed = new List<Cell>(m_Cells);
            m_Cells.Clear();
            return removed;
        }
    }
}
