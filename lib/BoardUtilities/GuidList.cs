using System;
using System.Collections.Generic;

namespace BoardUtilities
{
    /// <summary>
    /// A list of identifiers (the blocks that play a role in a layout), of a class of its own so
    /// that XAML can write it with the layout that holds it.
    /// </summary>
    [Serializable]
    public class GuidList : List<Guid>
    {
        /// <summary>
        /// Creates an empty list.
        /// </summary>
        public GuidList()
        {
        }

        /// <summary>
        /// Creates a list of the given identifiers.
        /// </summary>
        public GuidList(IEnumerable<Guid> items)
            : base(items)
        {
        }
    }
}
