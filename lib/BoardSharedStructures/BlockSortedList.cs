using System;
using System.Collections.Generic;

namespace BoardSharedStructures
{
    /// <summary>
    /// The blocks of a layout by identifier, in a table of a class of its own so that XAML can
    /// write it with the layout that holds it.
    /// </summary>
    [Serializable]
    public class BlockSortedList : SortedList<Guid, Block>
    {
    }
}
