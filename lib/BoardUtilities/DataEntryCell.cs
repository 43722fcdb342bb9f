using System;
using System.Collections.Generic;

namespace BoardUtilities
{
    /// <summary>
    /// A cell changed by data entry, given by the elements that identify it: pairs of entity
    /// index and element index.
    /// </summary>
    [Serializable]
    public class DataEntryCell
    {
        private List<TypedPair<int, int>> _selections = new List<TypedPair<int, int>>();

        /// <summary>
        /// The (entity index, element index) pairs of the cell.
        /// </summary>
        public List<TypedPair<int, int>> Selections
        {
            get { return _selections; }
            set { _selections = value ?? new List<TypedPair<int, int>>(); }
        }
    }
}
