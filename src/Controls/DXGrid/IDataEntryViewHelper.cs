using Procedures;
using GalaSoft.MvvmLight.Messaging;
using BoardSharedStructures;
using System.Linq;
using GalaSoft.MvvmLight.Command;


namespace BoardToolbox.Controls.DXGrid
{
    /// <summary>
    /// Receives the helper itself, so one delegate instance can serve any cell helper.
    /// </summary>
    public delegate void ResetDelegate(IDataEntryViewHelper me);
    /// <summary>
    /// Receives the helper itself; it reads CurrentValue and OldValue from it.
    /// </summary>
    public delegate void ProcessNewValueDelegate(IDataEntryViewHelper me);

    /// <summary>
    /// This interface defines the methods used by the dataEntryView to control cells
    /// </summary>
    public interface IDataEntryViewHelper
    {
        /// <summary>
        /// Indicates whether the cell is enabled (i.e. editable)
        /// </summary>
        bool IsEnabled { get; set; }

        /// <summary>
        /// This method resets the value of the cell
        /// </summary>
        ResetDelegate Reset { get; }

        /// <summary>
        /// This method processes the new value and send it back to the database (in the table)
        /// </summary>
        ProcessNewValueDelegate ProcessNewValue { get; }

        /// <summary>
        /// The current value of the cell
        /// </summary>
        object CurrentValue { get; set; }

        /// <summary>
        /// The initial value of the cell
        /// </summary>
        object OldValue { get; set; }

        /// <summary>
        /// Resets a cell; this method is dynamically set according to the type of the cell and the type of the column (usually with real object :-)).
        /// </summary>
        void ResetMe();

        /// <summary>
        /// Control whether this helper can be used with this column (there are some weird variations most of the times due to DXGrid)
        /// </summary>
        bool CanBeUsedOnThisColumn(ColumnTypeEnum columnType);

        /// <summary>
        /// Control whether the current value is different from the original
        /// </summary>
        bool IsChanged();
    }
}
