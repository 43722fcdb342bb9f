using System;
using System.Collections.Generic;
using BoardSharedStructures;

namespace BoardUtilities
{
    /// <summary>
    /// A grid (or a headless table) that entered data is saved from: what the data-entry engine
    /// reads from it and what it asks it to do.
    /// </summary>
    public interface IDataEntryEngineHost
    {
        /// <summary>
        /// Identifier of the control.
        /// </summary>
        Guid ID { get; }

        /// <summary>
        /// The screen the control is on.
        /// </summary>
        Guid OwnerScreen { get; }

        /// <summary>
        /// That screen; null when the control is on none.
        /// </summary>
        Screen OwnerScreenObj { get; }

        /// <summary>
        /// The control's layout.
        /// </summary>
        Layout Layout { get; }

        /// <summary>
        /// The result the control shows; the engine replaces it with the one the server returns
        /// after saving.
        /// </summary>
        LayoutResponse Result { get; set; }

        /// <summary>
        /// The table of cells the control shows.
        /// </summary>
        BoardDataTable Table { get; }

        /// <summary>
        /// What the last analysis of the layout found out about each block.
        /// </summary>
        Dictionary<Guid, LayoutBlockParams> LastLayoutAnalysis { get; }

        /// <summary>
        /// The control's grid configuration.
        /// </summary>
        IDataViewConfigurationProperties DataViewProperties { get; }

        /// <summary>
        /// The selections of the control's screen.
        /// </summary>
        ClientFilters CurrentScreenFilters { get; }

        /// <summary>
        /// The control does not apply the screen's selections to what it saves.
        /// </summary>
        bool DontApplyFiltersToScreen { get; }

        /// <summary>
        /// The control ignores the screen's master selection.
        /// </summary>
        bool IgnoreMaster { get; }

        /// <summary>
        /// True when totals of the block are locked by the user.
        /// </summary>
        bool HasLockedTotals(Guid blockId);

        /// <summary>
        /// The container whose tuners restrict the control; null for none.
        /// </summary>
        IATOContainer GetMyATOContainer();

        /// <summary>
        /// The layout sent to the server with the saved cells.
        /// </summary>
        CoreLayout GetLayoutToAddToLayoutProxy();

        /// <summary>
        /// Shows <see cref="Result"/> again.
        /// </summary>
        void LayoutResult();

        /// <summary>
        /// Tells the control that the data-entry state (pending cells) changed.
        /// </summary>
        void NotifyDataEntryStatus();

        /// <summary>
        /// Puts back the values shown before the edits.
        /// </summary>
        void UndoDataEntry();
    }
}
