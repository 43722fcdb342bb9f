using System;
using System.Collections.Generic;

namespace BoardSharedStructures
{
    /// <summary>
    /// The selections of a layout, in a list of a class of its own so that XAML can write it with
    /// the layout that holds it.
    /// </summary>
    [Serializable]
    public class LayoutSelectionList : List<UserSelection>
    {
        /// <summary>
        /// Creates an empty list.
        /// </summary>
        public LayoutSelectionList()
        {
        }

        /// <summary>
        /// Creates a list of the given selections.
        /// </summary>
        public LayoutSelectionList(IEnumerable<UserSelection> items)
            : base(items)
        {
        }
    }
}
