using System;
using System.Collections;

namespace BoardSilverlightSharedStructures
{
    /// <summary>
    /// An item whose children can be walked, such as a container or a tree map group.
    /// </summary>
    public interface IVisitableItem
    {
        /// <summary>
        /// The direct children of the item.
        /// </summary>
        IEnumerable GetChildren();
    }
}
