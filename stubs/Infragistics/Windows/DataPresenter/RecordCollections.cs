// Stand-in for the Infragistics WPF 12.1 record collections, written from the way BoardToolbox
// calls them.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace Infragistics.Windows.DataPresenter
{
    /// <summary>
    /// A list of records of one field layout.
    /// </summary>
    public abstract class RecordCollectionBase : IEnumerable
    {
        // The name is the one the product reads by reflection to release the layout of old collections.
        private FieldLayout _fieldLayout;
        private readonly Record m_ParentRecord;

        internal RecordCollectionBase(FieldLayout fieldLayout, Record parentRecord)
        {
            _fieldLayout = fieldLayout;
            m_ParentRecord = parentRecord;
        }

        /// <summary>The field layout of the records; null when there are none.</summary>
        public FieldLayout FieldLayout
        {
            get { return _fieldLayout; }
        }

        /// <summary>The record that holds these records; null for the top-level records.</summary>
        public Record ParentRecord
        {
            get { return m_ParentRecord; }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetRecords().GetEnumerator();
        }

        internal abstract IEnumerable<Record> GetRecords();
    }

    /// <summary>
    /// The records shown at one level: the top-level records of the grid or the records of a group.
    /// </summary>
    public class RecordCollection : RecordCollectionBase, IEnumerable<Record>
    {
        private readonly List<Record> m_Records = new List<Record>();
        private bool m_VisibleIndexesValid;
        private Dictionary<Record, int> m_VisibleIndexes;

        internal RecordCollection(FieldLayout fieldLayout, Record parentRecord)
            : base(fieldLayout, parentRecord)
        {
        }

        /// <summary>The number of records.</summary>
        public int Count
        {
            get { return m_Records.Count; }
        }

        /// <summary>Enumerates the records in the order they are shown.</summary>
        public IEnumerator<Record> GetEnumerator()
        {
            return m_Records.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        internal SummaryResultCollection SummaryResults { get; set; }

        internal override IEnumerable<Record> GetRecords()
        {
            return m_Records;
        }

        internal void Add(Record record, int nestingDepth)
        {
            record.Attach(ParentRecord, this, nestingDepth);
            m_Records.Add(record);
            m_VisibleIndexesValid = false;
        }

        internal void InvalidateVisibleIndexes()
        {
            m_VisibleIndexesValid = false;
        }

        internal int GetVisibleIndex(Record record)
        {
            if (!m_VisibleIndexesValid)
            {
                m_VisibleIndexes = new Dictionary<Record, int>();

                foreach (var item in m_Records.Where(x => x.Visibility != Visibility.Collapsed))
                {
                    m_VisibleIndexes[item] = m_VisibleIndexes.Count;
                }

                m_VisibleIndexesValid = true;
            }

            int index;
            return m_VisibleIndexes.TryGetValue(record, out index) ? index : -1;
        }
    }

    /// <summary>
    /// The data records in the order of the data source, unsorted and ungrouped.
    /// </summary>
    public class DataRecordCollection : RecordCollectionBase, IEnumerable<DataRecord>
    {
        private readonly List<DataRecord> m_Records;

        internal DataRecordCollection(FieldLayout fieldLayout, IEnumerable<DataRecord> records)
            : base(fieldLayout, null)
        {
            m_Records = records.ToList();
        }

        /// <summary>Enumerates the records in the order of the data source.</summary>
        public IEnumerator<DataRecord> GetEnumerator()
        {
            return m_Records.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        internal override IEnumerable<Record> GetRecords()
        {
            return m_Records;
        }
    }
}
