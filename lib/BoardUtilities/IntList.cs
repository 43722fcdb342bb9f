using System;
using System.Collections.Generic;

namespace BoardUtilities
{
    /// <summary>
    /// A list of indexes (entities by row or column, the structure of a cube), of a class of its
    /// own so that XAML can write it with the layout that holds it.
    /// </summary>
    [Serializable]
    public class IntList : List<int>
    {
        /// <summary>
        /// Creates an empty list.
        /// </summary>
        public IntList()
        {
        }

        /// <summary>
        /// Creates a list of the given indexes.
        /// </summary>
        public IntList(IEnumerable<int> items)
            : base(items)
        {
        }
    }
}
