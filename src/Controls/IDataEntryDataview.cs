#region Using Directives

using System;
using System.Collections.Generic;
using System.Windows.Controls;
using BoardServerInterface;
using BoardSharedStructures;
using BoardUtilities;

#endregion

namespace BoardToolbox.Controls
{
    /// <summary>
    /// A grid that can send data entry to the server and undo it.
    /// </summary>
    public interface IDataEntryDataview : IBoardToolboxControl, IATOContainedElement
    {
        DataViewConfigurationProperties DataViewConfigurationProperties { get; }
        /// <summary>
        /// Notifies the dependent controls that a data entry has been sent to server
        /// </summary>
        void NotifyDataEntryStatus();

        /// <summary>
        /// Returns the modified layout to add to the LayoutProxy when the data entry button is pressed
        /// </summary>
        /// <returns>The layout to add to the LayoutProxy during the data entry process</returns>
        CoreLayout GetLayoutToAddToLayoutProxy();

        Layout Layout { get; set; }

        LayoutResponse Result { get; set; }

        BoardDataTable Table { get; }

        void LayoutResult();

        void UndoDataEntry();

        /// <summary>
        /// True when the block identified by id has totals that are locked.
        /// </summary>
        bool HasLockedTotals(Guid id);

        Dictionary<Guid, LayoutBlockParams> LastLayoutAnalysis { get; }

        bool DontApplyFiltersToScreen { get; }
    }
}
