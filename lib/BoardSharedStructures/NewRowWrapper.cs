using System;
using System.Collections.Generic;

namespace BoardSharedStructures
{
    /// <summary>
    /// A new row waiting to be inserted: the members of its row entities and the values of its
    /// cubes.
    /// </summary>
    public class NewRowWrapper
    {
        /// <summary>
        /// Creates an empty new row.
        /// </summary>
        public NewRowWrapper()
        {
            Axis = new List<NewRowValue>();
            CubeValues = new Dictionary<string, NewRowValue>();
        }

        /// <summary>
        /// The members of the row, one cell per row entity.
        /// </summary>
        public List<NewRowValue> Axis { get; private set; }

        /// <summary>
        /// The values entered, by cube name.
        /// </summary>
        public Dictionary<string, NewRowValue> CubeValues { get; private set; }
    }
}
