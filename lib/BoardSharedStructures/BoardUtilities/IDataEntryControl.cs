using System;
using BoardSharedStructures;

namespace BoardUtilities
{
    /// <summary>
    /// A control whose values the user can edit and send to the server.
    /// </summary>
    public interface IDataEntryControl
    {
        /// <summary>
        /// True while the control's layout must not be executed, for example while a container
        /// saves or undoes its data entry.
        /// </summary>
        bool HasLayoutExecutionBeenBlocked { get; set; }

        /// <summary>
        /// Sends the edited values to the server. With <paramref name="disableRefresh"/> the
        /// screen is not refreshed afterwards. Returns whether anything was sent.
        /// </summary>
        bool SaveDataEntry(bool disableRefresh);

        /// <summary>
        /// Discards the edited values.
        /// </summary>
        void UndoDataEntry();

        /// <summary>
        /// Resets the control after its ATO container has been reset.
        /// </summary>
        void ResetDataEntryFromATOContainer();

        /// <summary>
        /// The layout whose values the control edits.
        /// </summary>
        Layout Layout { get; }

        /// <summary>
        /// The last response of the server to the layout, holding the values shown.
        /// </summary>
        LayoutResponse Result { get; }
    }
}
