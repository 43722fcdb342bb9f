// Stand-in for the Infragistics WPF 12.1 data presenter commands that BoardToolbox executes, written
// from its calls.
using System.Windows.Input;

namespace Infragistics.Windows.DataPresenter
{
    /// <summary>
    /// Commands run with <see cref="XamDataGrid.ExecuteCommand"/>.
    /// </summary>
    public static class DataPresenterCommands
    {
        private static readonly RoutedCommand s_CellBelow = new RoutedCommand("CellBelow", typeof(DataPresenterCommands));
        private static readonly RoutedCommand s_StartEditMode = new RoutedCommand("StartEditMode", typeof(DataPresenterCommands));
        private static readonly RoutedCommand s_EndEditModeAndCommitRecord = new RoutedCommand("EndEditModeAndCommitRecord", typeof(DataPresenterCommands));

        /// <summary>
        /// Makes the cell of the same field in the next shown record the active cell.
        /// </summary>
        public static RoutedCommand CellBelow
        {
            get { return s_CellBelow; }
        }

        /// <summary>
        /// Opens an editor on the active cell.
        /// </summary>
        public static RoutedCommand StartEditMode
        {
            get { return s_StartEditMode; }
        }

        /// <summary>
        /// Closes the editor of the cell being edited and writes its value to the record.
        /// </summary>
        public static RoutedCommand EndEditModeAndCommitRecord
        {
            get { return s_EndEditModeAndCommitRecord; }
        }
    }
}
