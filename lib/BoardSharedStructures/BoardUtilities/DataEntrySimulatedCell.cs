using System;
using BoardSharedStructures;

namespace BoardUtilities
{
    /// <summary>
    /// A cell edited in simulation: the change is shown but not saved, and is applied again
    /// when the data view is refreshed.
    /// </summary>
    public class DataEntrySimulatedCell
    {
        /// <summary>
        /// Records the simulated change of <paramref name="cell"/>.
        /// </summary>
        public DataEntrySimulatedCell(BoardDataViewValue cell)
        {
            Cell = cell;
        }

        /// <summary>
        /// The edited cell.
        /// </summary>
        public BoardDataViewValue Cell { get; private set; }
    }
}
