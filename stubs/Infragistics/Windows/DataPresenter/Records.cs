// Stand-in for the Infragistics WPF 12.1 records (Record, DataRecord, GroupByRecord), written from
// the way BoardToolbox calls them. A data record stands for one item of the data source (or for the
// add-new record); a group-by record holds the records that share a value of a grouped field.
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows;

namespace Infragistics.Windows.DataPresenter
{
    /// <summary>
    /// A row of the grid.
    /// </summary>
    public abstract class Record
    {
        // The name is the one the product reads by reflection to release the layout of old records.
        private FieldLayout _fieldLayout;
        private readonly XamDataGrid m_Grid;
        private Record m_ParentRecord;
        private RecordCollection m_ParentCollection;
        private int m_NestingDepth;
        private Visibility m_Visibility = Visibility.Visible;
        private string m_Description;

        internal Record(XamDataGrid grid, FieldLayout fieldLayout)
        {
            m_Grid = grid;
            _fieldLayout = fieldLayout;
        }

        /// <summary>The group-by record this record is in; null at the top level.</summary>
        public Record ParentRecord
        {
            get { return m_ParentRecord; }
        }

        /// <summary>How many group-by records this record is nested in.</summary>
        public int NestingDepth
        {
            get { return m_NestingDepth; }
        }

        /// <summary>A text that describes the record.</summary>
        public virtual string Description
        {
            get { return m_Description; }
            set { m_Description = value; }
        }

        /// <summary>Whether the record is shown.</summary>
        public Visibility Visibility
        {
            get
            {
                return m_Visibility;
            }

            set
            {
                if (m_Visibility != value)
                {
                    m_Visibility = value;

                    if (m_ParentCollection != null)
                    {
                        m_ParentCollection.InvalidateVisibleIndexes();
                    }
                }
            }
        }

        /// <summary>
        /// The position of the record among the shown records of its collection; -1 when it is
        /// collapsed or in no collection.
        /// </summary>
        public int VisibleIndex
        {
            get { return m_ParentCollection == null ? -1 : m_ParentCollection.GetVisibleIndex(this); }
        }

        internal FieldLayout FieldLayout
        {
            get { return _fieldLayout; }
        }

        internal XamDataGrid Grid
        {
            get { return m_Grid; }
        }

        internal void Attach(Record parentRecord, RecordCollection parentCollection, int nestingDepth)
        {
            m_ParentRecord = parentRecord;
            m_ParentCollection = parentCollection;
            m_NestingDepth = nestingDepth;
        }
    }

    /// <summary>
    /// The record of one data item, or the add-new record.
    /// </summary>
    public class DataRecord : Record
    {
        private readonly object m_DataItem;
        private readonly bool m_IsAddRecord;
        private readonly Dictionary<Field, object> m_AddRecordValues;
        private CellCollection m_Cells;

        internal DataRecord(XamDataGrid grid, FieldLayout fieldLayout, object dataItem, bool isAddRecord)
            : base(grid, fieldLayout)
        {
            m_DataItem = dataItem;
            m_IsAddRecord = isAddRecord;

            if (isAddRecord)
            {
                m_AddRecordValues = new Dictionary<Field, object>();
            }
        }

        /// <summary>The cells, one per field of the layout.</summary>
        public CellCollection Cells
        {
            get { return m_Cells ?? (m_Cells = new CellCollection(this)); }
        }

        /// <summary>The item of the data source; null for the add-new record.</summary>
        public object DataItem
        {
            get { return m_DataItem; }
        }

        /// <summary>Whether this is the add-new record.</summary>
        public bool IsAddRecord
        {
            get { return m_IsAddRecord; }
        }

        /// <summary>
        /// Forgets the earlier values of the cells. This grid keeps no such history, so there is
        /// nothing to forget.
        /// </summary>
        public void ResetDataValueHistory(bool recursive)
        {
        }

        /// <summary>Whether a cell of the add-new record got a new value from its editor.</summary>
        internal bool HasEditedValues { get; set; }

        internal object GetCellValue(Field field)
        {
            if (m_IsAddRecord)
            {
                object value;
                return m_AddRecordValues.TryGetValue(field, out value) ? value : null;
            }

            var itemValue = Grid == null ? null : Grid.GetItemValue(m_DataItem, field.Name);
            return itemValue is DBNull ? null : itemValue;
        }

        internal void SetCellValue(Field field, object value)
        {
            if (m_IsAddRecord)
            {
                m_AddRecordValues[field] = value;
            }
            else if (Grid != null)
            {
                Grid.SetItemValue(m_DataItem, field.Name, value == null && m_DataItem is DataRowView ? DBNull.Value : value);
            }
        }

        internal IEnumerable<KeyValuePair<Field, object>> AddRecordValues
        {
            get { return m_AddRecordValues; }
        }
    }

    /// <summary>
    /// A record that holds the records sharing one value of a grouped field.
    /// </summary>
    public class GroupByRecord : Record
    {
        private readonly object m_Value;
        private readonly RecordCollection m_ChildRecords;

        internal GroupByRecord(XamDataGrid grid, FieldLayout fieldLayout, object value)
            : base(grid, fieldLayout)
        {
            m_Value = value;
            m_ChildRecords = new RecordCollection(fieldLayout, this);
        }

        /// <summary>The value of the grouped field that the records of the group share.</summary>
        public object Value
        {
            get { return m_Value; }
        }

        /// <summary>The records of the group.</summary>
        public RecordCollection ChildRecords
        {
            get { return m_ChildRecords; }
        }

        /// <summary>Whether the records of the group are shown.</summary>
        public bool IsExpanded { get; set; }

        /// <summary>The text shown for the group; the value's text unless set.</summary>
        public override string Description
        {
            get { return base.Description ?? (m_Value == null ? string.Empty : m_Value.ToString()); }
            set { base.Description = value; }
        }
    }
}
