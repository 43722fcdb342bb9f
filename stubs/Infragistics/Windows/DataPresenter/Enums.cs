// Stand-in for the Infragistics WPF 12.1 data presenter enumerations that BoardToolbox uses, written
// from its calls. Each holds the values the product names; a "not set" value is added only where a
// property needs a neutral default.
using System;

namespace Infragistics.Windows.DataPresenter
{
    /// <summary>Where summaries are shown.</summary>
    [Flags]
    public enum SummaryDisplayAreas
    {
        /// <summary>Nowhere.</summary>
        None = 0,

        /// <summary>In a summary row fixed at the bottom of the top-level records.</summary>
        BottomFixed = 1,

        /// <summary>Inside each group-by record, for the records of the group.</summary>
        InGroupByRecords = 2
    }

    /// <summary>Where a summary is placed within its summary row.</summary>
    public enum SummaryPosition
    {
        /// <summary>Under the field the summary is calculated on.</summary>
        UseSummaryPositionField
    }

    /// <summary>Where the add-new record is shown.</summary>
    public enum AddNewRecordLocation
    {
        /// <summary>At the top, fixed while scrolling.</summary>
        OnTopFixed,

        /// <summary>Below the records.</summary>
        OnBottom
    }

    /// <summary>Which clipboard operations the grid allows.</summary>
    public enum AllowClipboardOperations
    {
        /// <summary>Copy, cut, paste and clear.</summary>
        All
    }

    /// <summary>Which edges a user may fix a field to.</summary>
    public enum AllowFieldFixing
    {
        /// <summary>The near (left) edge.</summary>
        Near
    }

    /// <summary>What a click on a cell does.</summary>
    public enum CellClickAction
    {
        /// <summary>Selects the record of the cell.</summary>
        SelectRecord
    }

    /// <summary>How cell containers are generated.</summary>
    public enum CellContainerGenerationMode
    {
        /// <summary>Containers are reused for the cells that scroll into view.</summary>
        Recycle
    }

    /// <summary>Which user customizations to clear.</summary>
    public enum CustomizationType
    {
        /// <summary>Every kind.</summary>
        All
    }

    /// <summary>How record heights may be sized.</summary>
    public enum DataRecordSizingMode
    {
        /// <summary>Records can be sized, and all share one size.</summary>
        SizableSynchronized
    }

    /// <summary>What happens to existing records when the data source is reset.</summary>
    public enum DataSourceResetBehavior
    {
        /// <summary>They are thrown away and new records are created.</summary>
        DiscardExistingRecords
    }

    /// <summary>Where a field is fixed.</summary>
    public enum FixedFieldLocation
    {
        /// <summary>Not fixed: the field scrolls with the others.</summary>
        Scrollable,

        /// <summary>Fixed to the near (left) edge.</summary>
        FixedToNearEdge
    }

    /// <summary>How the user fixes fields.</summary>
    public enum FixedFieldUIType
    {
        /// <summary>By dragging a splitter.</summary>
        Splitter
    }

    /// <summary>Where the group-by area is shown.</summary>
    public enum GroupByAreaLocation
    {
        /// <summary>It is not shown.</summary>
        None
    }

    /// <summary>How summaries are shown inside group-by records.</summary>
    public enum GroupBySummaryDisplayMode
    {
        /// <summary>In cells aligned with their fields.</summary>
        SummaryCells
    }

    /// <summary>Where field headers are shown.</summary>
    public enum HeaderPlacement
    {
        /// <summary>Once, at the top.</summary>
        OnTopOnly
    }

    /// <summary>Where field headers are shown when records are grouped.</summary>
    public enum HeaderPlacementInGroupBy
    {
        /// <summary>Once, at the top.</summary>
        OnTopOnly
    }

    /// <summary>Where field labels are shown.</summary>
    public enum LabelLocation
    {
        /// <summary>In a header row separate from the records.</summary>
        SeparateHeader
    }

    /// <summary>How the grid scrolls.</summary>
    public enum ScrollingMode
    {
        /// <summary>Records move while the thumb is dragged.</summary>
        Immediate
    }
}
