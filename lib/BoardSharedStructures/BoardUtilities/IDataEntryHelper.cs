using System;
using System.Windows.Controls;
using BoardSharedStructures;

namespace BoardUtilities
{
    /// <summary>
    /// A dialog that edits the value of one data view cell.
    /// </summary>
    public interface IDataEntryHelper
    {
        /// <summary>
        /// The cell being edited.
        /// </summary>
        BoardDataViewValue EditedValue { get; }

        /// <summary>
        /// The button that confirms the new value.
        /// </summary>
        Button OKButton { get; }

        /// <summary>
        /// The new value.
        /// </summary>
        object Value { get; }
    }
}
