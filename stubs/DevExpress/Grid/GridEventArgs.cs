// Stand-in for DevExpress's WPF grid: the data of the events a grid and its table view raise.
using System;
using DevExpress.Data;
using DevExpress.Xpf.Editors;
using DevExpress.XtraEditors.DXErrorProvider;

namespace DevExpress.Xpf.Grid
{
    /// <summary>
    /// Tells that the cells selected in a table view changed.
    /// </summary>
    public class GridSelectionChangedEventArgs : EventArgs
    {
        internal GridSelectionChangedEventArgs()
        {
        }
    }

    /// <summary>
    /// Asks whether an editor may open on a cell; setting Cancel keeps it closed.
    /// </summary>
    public class ShowingEditorEventArgs : EventArgs
    {
        internal ShowingEditorEventArgs(int rowHandle, GridColumn column, object row)
        {
            RowHandle = rowHandle;
            Column = column;
            Row = row;
        }

        /// <summary>The handle of the cell's row.</summary>
        public int RowHandle { get; private set; }

        /// <summary>The cell's column.</summary>
        public GridColumn Column { get; private set; }

        /// <summary>The cell's row object; null for a new-item row not started yet.</summary>
        public object Row { get; private set; }

        /// <summary>Set to keep the editor closed.</summary>
        public bool Cancel { get; set; }
    }

    /// <summary>
    /// Tells that an editor opened on a cell or closed again.
    /// </summary>
    public class EditorEventArgs : EventArgs
    {
        internal EditorEventArgs(BaseEdit editor, int rowHandle, GridColumn column, object row)
        {
            Editor = editor;
            RowHandle = rowHandle;
            Column = column;
            Row = row;
        }

        /// <summary>The editor.</summary>
        public BaseEdit Editor { get; private set; }

        /// <summary>The handle of the edited cell's row.</summary>
        public int RowHandle { get; private set; }

        /// <summary>The edited cell's column.</summary>
        public GridColumn Column { get; private set; }

        /// <summary>The edited cell's row object.</summary>
        public object Row { get; private set; }

        /// <summary>Set by a handler that has dealt with the event.</summary>
        public bool Handled { get; set; }
    }

    /// <summary>
    /// Asks whether a value typed into a cell is valid before it is written to the row.
    /// </summary>
    public class GridCellValidationEventArgs : EventArgs
    {
        internal GridCellValidationEventArgs(GridColumn column, object row, int rowHandle, object value)
        {
            Column = column;
            Row = row;
            RowHandle = rowHandle;
            Value = value;
            IsValid = true;
        }

        /// <summary>The cell's column.</summary>
        public GridColumn Column { get; private set; }

        /// <summary>The cell's row object.</summary>
        public object Row { get; private set; }

        /// <summary>The handle of the cell's row.</summary>
        public int RowHandle { get; private set; }

        /// <summary>The value typed.</summary>
        public object Value { get; private set; }

        /// <summary>False keeps the editor open and the row unchanged.</summary>
        public bool IsValid { get; set; }

        /// <summary>What the editor shows about an invalid value.</summary>
        public object ErrorContent { get; set; }

        /// <summary>How serious the error is.</summary>
        public ErrorType ErrorType { get; set; }

        /// <summary>Set by a handler that has decided IsValid.</summary>
        public bool Handled { get; set; }
    }

    /// <summary>
    /// Asks whether an edited row is valid when the focus leaves it.
    /// </summary>
    public class GridRowValidationEventArgs : EventArgs
    {
        internal GridRowValidationEventArgs(int rowHandle, object row)
        {
            RowHandle = rowHandle;
            Row = row;
            IsValid = true;
        }

        /// <summary>The handle of the row.</summary>
        public int RowHandle { get; private set; }

        /// <summary>The row object.</summary>
        public object Row { get; private set; }

        /// <summary>False keeps the row from being accepted.</summary>
        public bool IsValid { get; set; }

        /// <summary>Set by a handler that has decided IsValid.</summary>
        public bool Handled { get; set; }
    }

    /// <summary>
    /// Tells that a row failed validation and asks what to do with it. Unless a handler handles
    /// it, a new item is dropped and the focus moves on.
    /// </summary>
    public class InvalidRowExceptionEventArgs : EventArgs
    {
        internal InvalidRowExceptionEventArgs(int rowHandle, object row)
        {
            RowHandle = rowHandle;
            Row = row;
        }

        /// <summary>The handle of the row.</summary>
        public int RowHandle { get; private set; }

        /// <summary>The row object.</summary>
        public object Row { get; private set; }

        /// <summary>What the view does with the row when the event is handled.</summary>
        public ExceptionMode ExceptionMode { get; set; }

        /// <summary>Set by a handler that has chosen the ExceptionMode.</summary>
        public bool Handled { get; set; }
    }

    /// <summary>
    /// Asks how two rows compare on a column whose SortMode is Custom. The result must
    /// already follow SortOrder: below 0 puts the first row first.
    /// </summary>
    public class CustomColumnSortEventArgs : EventArgs
    {
        internal CustomColumnSortEventArgs(GridColumn column, int listSourceRowIndex1, int listSourceRowIndex2, ColumnSortOrder sortOrder)
        {
            Column = column;
            ListSourceRowIndex1 = listSourceRowIndex1;
            ListSourceRowIndex2 = listSourceRowIndex2;
            SortOrder = sortOrder;
        }

        /// <summary>The sorting column.</summary>
        public GridColumn Column { get; private set; }

        /// <summary>The index of the first row in the grid's items source.</summary>
        public int ListSourceRowIndex1 { get; private set; }

        /// <summary>The index of the second row in the grid's items source.</summary>
        public int ListSourceRowIndex2 { get; private set; }

        /// <summary>The direction the column sorts in.</summary>
        public ColumnSortOrder SortOrder { get; private set; }

        /// <summary>Below 0, 0 or above 0 as the first row comes before, with or after the second.</summary>
        public int Result { get; set; }

        /// <summary>Set by a handler that has given the Result.</summary>
        public bool Handled { get; set; }
    }

    /// <summary>
    /// Lets a handler change the text of a group row.
    /// </summary>
    public class CustomGroupDisplayTextEventArgs : EventArgs
    {
        internal CustomGroupDisplayTextEventArgs(string displayText)
        {
            DisplayText = displayText;
        }

        /// <summary>The text the group row shows.</summary>
        public string DisplayText { get; set; }

        /// <summary>Set by a handler that has given the DisplayText.</summary>
        public bool Handled { get; set; }
    }

    /// <summary>
    /// Asks for the value of a custom summary.
    /// </summary>
    public class CustomSummaryEventArgs : EventArgs
    {
        internal CustomSummaryEventArgs(object item, CustomSummaryProcess summaryProcess, bool isGroupSummary, int groupRowHandle, int groupLevel)
        {
            Item = item;
            SummaryProcess = summaryProcess;
            IsGroupSummary = isGroupSummary;
            GroupRowHandle = groupRowHandle;
            GroupLevel = groupLevel;
        }

        /// <summary>The summary item asked for.</summary>
        public object Item { get; private set; }

        /// <summary>The step of the calculation.</summary>
        public CustomSummaryProcess SummaryProcess { get; private set; }

        /// <summary>True for the summary of a group.</summary>
        public bool IsGroupSummary { get; private set; }

        /// <summary>The handle of the group row summarized.</summary>
        public int GroupRowHandle { get; private set; }

        /// <summary>The group level of that row (0 for the outermost groups).</summary>
        public int GroupLevel { get; private set; }

        /// <summary>The summary's value.</summary>
        public object TotalValue { get; set; }

        /// <summary>Set when TotalValue is final.</summary>
        public bool TotalValueReady { get; set; }
    }

    /// <summary>
    /// Tells that a table view's focused column changed.
    /// </summary>
    public class FocusedColumnChangedEventArgs : EventArgs
    {
        internal FocusedColumnChangedEventArgs(GridColumn newColumn)
        {
            NewColumn = newColumn;
        }

        /// <summary>The column focused now; null when none is.</summary>
        public GridColumn NewColumn { get; private set; }
    }

    /// <summary>
    /// Asks whether a row of the items source shows.
    /// </summary>
    public class RowFilterEventArgs : EventArgs
    {
        internal RowFilterEventArgs(int listSourceRowIndex, bool visible)
        {
            ListSourceRowIndex = listSourceRowIndex;
            Visible = visible;
        }

        /// <summary>The index of the row in the grid's items source.</summary>
        public int ListSourceRowIndex { get; private set; }

        /// <summary>Whether the row shows; it comes in as the grid's own filters decided.</summary>
        public bool Visible { get; set; }

        /// <summary>Set by a handler that has decided Visible.</summary>
        public bool Handled { get; set; }
    }

    /// <summary>
    /// Handles a grid's CustomRowFilter event.
    /// </summary>
    public delegate void RowFilterEventHandler(object sender, RowFilterEventArgs e);

    /// <summary>
    /// Tells that the user pastes into a table view; a handler that sets Handled replaces the
    /// view's own paste.
    /// </summary>
    public class PastingFromClipboardEventArgs : EventArgs
    {
        internal PastingFromClipboardEventArgs()
        {
        }

        /// <summary>Set by a handler that has pasted itself.</summary>
        public bool Handled { get; set; }
    }
}
