using System;
using System.Collections.Generic;

namespace BoardUtilities
{
    /// <summary>
    /// A control through which the user selects elements (chart points, grid cells, calendar
    /// days) that become the screen's selection.
    /// </summary>
    public interface ISelectingControl
    {
        /// <summary>
        /// The selection made through the control, by database name: for each entity index the
        /// indexes of the selected elements.
        /// </summary>
        GenericSerializableHashtable<string, SortedDictionary<int, List<int>>> CurrentUserSelections { get; }
    }
}
