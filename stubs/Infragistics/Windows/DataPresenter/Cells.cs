// Stand-in for the Infragistics WPF 12.1 Cell and CellCollection, written from the way BoardToolbox
// calls them. A cell reads and writes its value through its record: the data item's property for a
// data record, the record's own store for the add-new record.
using System.Collections;
using System.Collections.Generic;
using System.Windows;

namespace Infragistics.Windows.DataPresenter
{
    /// <summary>
    /// The cell of a field in a data record.
    /// </summary>
    public class Cell
    {
        private readonly DataRecord m_Record;
        private readonly Field m_Field;
        private bool m_IsSelected;

        internal Cell(DataRecord record, Field field)
        {
            m_Record = record;
            m_Field = field;
        }

        /// <summary>The record of the cell.</summary>
        public DataRecord Record
        {
            get { return m_Record; }
        }

        /// <summary>The field of the cell.</summary>
        public Field Field
        {
            get { return m_Field; }
        }

        /// <summary>The value of the field in the record.</summary>
        public object Value
        {
            get { return m_Record.GetCellValue(m_Field); }
            set { m_Record.SetCellValue(m_Field, value); }
        }

        /// <summary>Whether an editor is open on the cell.</summary>
        public bool IsInEditMode { get; internal set; }

        /// <summary>Whether the cell is among the grid's selected cells.</summary>
        public bool IsSelected
        {
            get
            {
                return m_IsSelected;
            }

            set
            {
                if (m_IsSelected != value)
                {
                    m_IsSelected = value;

                    if (m_Record.Grid != null)
                    {
                        m_Record.Grid.OnCellSelectionChanged(this);
                    }
                }
            }
        }

        internal void ClearSelectedFlag()
        {
            m_IsSelected = false;
        }

        /// <summary>The style of this cell's editor; when null the field's editor style is used.</summary>
        public Style EditorStyle { get; set; }
    }

    /// <summary>
    /// The cells of a data record, one per field of its layout, in field order.
    /// </summary>
    public class CellCollection : IEnumerable<Cell>
    {
        private readonly DataRecord m_Record;
        private readonly Dictionary<Field, Cell> m_Cells = new Dictionary<Field, Cell>();

        internal CellCollection(DataRecord record)
        {
            m_Record = record;
        }

        /// <summary>The number of cells: the number of fields.</summary>
        public int Count
        {
            get { return m_Record.FieldLayout == null ? 0 : m_Record.FieldLayout.Fields.Count; }
        }

        /// <summary>The cell of the field at <paramref name="index"/>.</summary>
        public Cell this[int index]
        {
            get { return this[m_Record.FieldLayout.Fields[index]]; }
        }

        /// <summary>The cell of <paramref name="field"/>.</summary>
        public Cell this[Field field]
        {
            get
            {
                Cell cell;

                if (!m_Cells.TryGetValue(field, out cell))
                {
                    cell = new Cell(m_Record, field);
                    m_Cells.Add(field, cell);
                }

                return cell;
            }
        }

        /// <summary>Enumerates the cells in field order.</summary>
        public IEnumerator<Cell> GetEnumerator()
        {
            if (m_Record.FieldLayout == null)
            {
                yield break;
            }

            foreach (var field in m_Record.FieldLayout.Fields)
            {
                yield return this[field];
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
