// Stand-in for the Infragistics WPF 12.1 RecordManager, written from the way BoardToolbox calls it:
// the data records of the grid in source order and the add-new record.
namespace Infragistics.Windows.DataPresenter
{
    /// <summary>
    /// Keeps the data records of a grid and its add-new record.
    /// </summary>
    public class RecordManager
    {
        private readonly XamDataGrid m_Grid;

        internal RecordManager(XamDataGrid grid)
        {
            m_Grid = grid;
        }

        /// <summary>
        /// The add-new record of the default field layout; null when that layout allows no adding.
        /// </summary>
        public DataRecord CurrentAddRecord
        {
            get { return m_Grid.GetAddRecord(); }
        }

        /// <summary>The data records in the order of the data source.</summary>
        public DataRecordCollection Unsorted
        {
            get { return m_Grid.GetUnsortedRecords(); }
        }

        /// <summary>
        /// Ends the add-new record: when one of its cells got a new value from an editor, an item
        /// with its values is added to the data source. A fresh add-new record takes its place.
        /// </summary>
        public void CommitAddRecord()
        {
            m_Grid.CommitAddRecord();
        }

        /// <summary>
        /// Forgets the earlier values of the cells of every record. This grid keeps no such
        /// history, so there is nothing to forget.
        /// </summary>
        public void ResetDataValueHistory(bool recursive)
        {
        }

        /// <summary>
        /// Removes the record filters. This grid filters no records (filtering is never switched
        /// on), so there are none to remove.
        /// </summary>
        public void ResetRecordFilters()
        {
        }
    }
}
