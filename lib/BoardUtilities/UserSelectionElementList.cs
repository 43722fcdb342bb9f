using System;
using System.Collections.Generic;

namespace BoardUtilities
{
    /// <summary>
    /// The members chosen in a selection, in a list of a class of its own so that XAML can write
    /// it with the layout that holds the selection.
    /// </summary>
    [Serializable]
    public class UserSelectionElementList : List<UserSelectionElement>
    {
        /// <summary>
        /// Creates an empty list.
        /// </summary>
        public UserSelectionElementList()
        {
        }

        /// <summary>
        /// Creates a list of the given members.
        /// </summary>
        public UserSelectionElementList(IEnumerable<UserSelectionElement> items)
            : base(items)
        {
        }
    }
}
