// Stand-in for the Infragistics WPF 12.1 FieldLayoutSettings, written from the way BoardToolbox sets
// them. A setting left null on a field layout falls back to the grid's FieldLayoutSettings.
using System.Windows;

namespace Infragistics.Windows.DataPresenter
{
    /// <summary>
    /// Settings of a field layout, or the defaults the grid gives every field layout.
    /// </summary>
    public class FieldLayoutSettings
    {
        /// <summary>Where the add-new record is shown.</summary>
        public AddNewRecordLocation? AddNewRecordLocation { get; set; }

        /// <summary>Whether the layout has an add-new record.</summary>
        public bool? AllowAddNew { get; set; }

        /// <summary>Which clipboard operations are allowed.</summary>
        public AllowClipboardOperations? AllowClipboardOperations { get; set; }

        /// <summary>Whether the user may delete records.</summary>
        public bool? AllowDelete { get; set; }

        /// <summary>Whether fields are created from the properties of the data items. True when not set.</summary>
        public bool? AutoGenerateFields { get; set; }

        /// <summary>Whether copied cells take their field labels along.</summary>
        public bool? CopyFieldLabelsToClipboard { get; set; }

        /// <summary>How the user fixes fields.</summary>
        public FixedFieldUIType? FixedFieldUIType { get; set; }

        /// <summary>How summaries are shown in group-by records.</summary>
        public GroupBySummaryDisplayMode? GroupBySummaryDisplayMode { get; set; }

        /// <summary>Where headers are shown.</summary>
        public HeaderPlacement? HeaderPlacement { get; set; }

        /// <summary>Where headers are shown when records are grouped.</summary>
        public HeaderPlacementInGroupBy? HeaderPlacementInGroupBy { get; set; }

        /// <summary>Whether every other record is highlighted.</summary>
        public bool? HighlightAlternateRecords { get; set; }

        /// <summary>Where labels are shown.</summary>
        public LabelLocation? LabelLocation { get; set; }

        /// <summary>The style of the record selectors.</summary>
        public Style RecordSelectorStyle { get; set; }

        /// <summary>How record heights may be sized.</summary>
        public DataRecordSizingMode? DataRecordSizingMode { get; set; }
    }
}
