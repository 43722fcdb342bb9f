// Stand-in for DevExpress's WPF grid: the small settings enums of the grid and its table view.
namespace DevExpress.Xpf.Grid
{
    /// <summary>
    /// What the column's filter compares: the stand-in knows the displayed text only.
    /// </summary>
    public enum ColumnFilterMode
    {
        /// <summary>Filters compare the text the cell shows.</summary>
        DisplayText
    }

    /// <summary>
    /// Where a column stays when the view scrolls sideways.
    /// </summary>
    public enum FixedStyle
    {
        /// <summary>The column scrolls with the others.</summary>
        None,
        /// <summary>The column stays at the left edge.</summary>
        Left
    }

    /// <summary>
    /// Where the row for entering a new item sits.
    /// </summary>
    public enum NewItemRowPosition
    {
        /// <summary>The view has no new-item row.</summary>
        None,
        /// <summary>The new-item row sits above the data rows.</summary>
        Top
    }

    /// <summary>
    /// What a user selects in a table view.
    /// </summary>
    public enum TableViewSelectMode
    {
        /// <summary>Single cells, any number of them.</summary>
        Cell
    }

    /// <summary>
    /// When the view shows its search panel.
    /// </summary>
    public enum ShowSearchPanelMode
    {
        /// <summary>Never; searching goes through the view's SearchString.</summary>
        Never
    }

    /// <summary>
    /// When the view shows its filter panel.
    /// </summary>
    public enum ShowFilterPanelMode
    {
        /// <summary>Never.</summary>
        Never
    }

    /// <summary>
    /// How group summaries line up in a group row.
    /// </summary>
    public enum GroupSummaryDisplayMode
    {
        /// <summary>Each group summary sits under the column it summarizes.</summary>
        AlignByColumns
    }

    /// <summary>
    /// The texts of the grid that a view can replace through its RuntimeLocalizationStrings.
    /// </summary>
    public enum GridControlRuntimeStringId
    {
        /// <summary>
        /// The format of a group row's text: {0} is the grouped column's header and {1} the
        /// group's value.
        /// </summary>
        GroupPanelDefaultRowText
    }

    /// <summary>
    /// How a column orders its rows when it sorts.
    /// </summary>
    public enum ColumnSortMode
    {
        /// <summary>By comparing the cell values.</summary>
        Default,
        /// <summary>By asking the grid's CustomColumnSort handlers.</summary>
        Custom
    }

    /// <summary>
    /// Which gesture opens a cell's editor.
    /// </summary>
    public enum EditorShowMode
    {
        /// <summary>Releasing the mouse over the focused cell (or F2 from the keyboard).</summary>
        MouseUp
    }

    /// <summary>
    /// What the view does with a row that failed validation.
    /// </summary>
    public enum ExceptionMode
    {
        /// <summary>Nothing is reported; the row keeps its values and its focus.</summary>
        Ignore
    }

    /// <summary>
    /// Which rows a best-fit of the column widths looks at.
    /// </summary>
    public enum BestFitArea
    {
        /// <summary>None: columns keep the widths they are given.</summary>
        None
    }
}
