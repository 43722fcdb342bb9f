// Stand-in for the Infragistics WPF 12.1 data presenter event arguments that BoardToolbox handles,
// written from its handlers. The grid raises its events as routed events on itself.
using System;
using System.Collections.Generic;
using System.Windows;
using Infragistics.Windows.Editors;

namespace Infragistics.Windows.DataPresenter.Events
{
    /// <summary>
    /// Raised before an editor opens on a cell; setting Cancel keeps the cell closed.
    /// </summary>
    public class EditModeStartingEventArgs : RoutedEventArgs
    {
        private readonly Cell m_Cell;

        /// <summary>Creates the arguments for <paramref name="cell"/>.</summary>
        public EditModeStartingEventArgs(Cell cell)
        {
            m_Cell = cell;
        }

        /// <summary>The cell about to be edited.</summary>
        public Cell Cell
        {
            get { return m_Cell; }
        }

        /// <summary>Set to true to keep the editor from opening.</summary>
        public bool Cancel { get; set; }

        /// <summary>Calls a typed handler.</summary>
        protected override void InvokeEventHandler(Delegate genericHandler, object genericTarget)
        {
            ((EventHandler<EditModeStartingEventArgs>)genericHandler)(genericTarget, this);
        }
    }

    /// <summary>
    /// Raised after an editor opened on a cell.
    /// </summary>
    public class EditModeStartedEventArgs : RoutedEventArgs
    {
        private readonly ValueEditor m_Editor;

        /// <summary>Creates the arguments for the opened <paramref name="editor"/>.</summary>
        public EditModeStartedEventArgs(ValueEditor editor)
        {
            m_Editor = editor;
        }

        /// <summary>The editor that was opened.</summary>
        public ValueEditor Editor
        {
            get { return m_Editor; }
        }

        /// <summary>Calls a typed handler.</summary>
        protected override void InvokeEventHandler(Delegate genericHandler, object genericTarget)
        {
            ((EventHandler<EditModeStartedEventArgs>)genericHandler)(genericTarget, this);
        }
    }

    /// <summary>
    /// Raised before the editor of a cell closes.
    /// </summary>
    public class EditModeEndingEventArgs : RoutedEventArgs
    {
        private readonly Cell m_Cell;

        /// <summary>Creates the arguments for <paramref name="cell"/>.</summary>
        public EditModeEndingEventArgs(Cell cell)
        {
            m_Cell = cell;
        }

        /// <summary>The cell being edited.</summary>
        public Cell Cell
        {
            get { return m_Cell; }
        }

        /// <summary>Calls a typed handler.</summary>
        protected override void InvokeEventHandler(Delegate genericHandler, object genericTarget)
        {
            ((EventHandler<EditModeEndingEventArgs>)genericHandler)(genericTarget, this);
        }
    }

    /// <summary>
    /// Raised after the editor of a cell closed.
    /// </summary>
    public class EditModeEndedEventArgs : RoutedEventArgs
    {
        /// <summary>Calls a typed handler.</summary>
        protected override void InvokeEventHandler(Delegate genericHandler, object genericTarget)
        {
            ((EventHandler<EditModeEndedEventArgs>)genericHandler)(genericTarget, this);
        }
    }

    /// <summary>
    /// Raised when the grid has created a record.
    /// </summary>
    public class InitializeRecordEventArgs : RoutedEventArgs
    {
        private readonly Record m_Record;

        /// <summary>Creates the arguments for <paramref name="record"/>.</summary>
        public InitializeRecordEventArgs(Record record)
        {
            m_Record = record;
        }

        /// <summary>The new record.</summary>
        public Record Record
        {
            get { return m_Record; }
        }

        /// <summary>Calls a typed handler.</summary>
        protected override void InvokeEventHandler(Delegate genericHandler, object genericTarget)
        {
            ((EventHandler<InitializeRecordEventArgs>)genericHandler)(genericTarget, this);
        }
    }

    /// <summary>
    /// Raised when the grid has created a field layout for the items of its data source.
    /// </summary>
    public class FieldLayoutInitializedEventArgs : RoutedEventArgs
    {
        private readonly FieldLayout m_FieldLayout;

        /// <summary>Creates the arguments for <paramref name="fieldLayout"/>.</summary>
        public FieldLayoutInitializedEventArgs(FieldLayout fieldLayout)
        {
            m_FieldLayout = fieldLayout;
        }

        /// <summary>The new field layout, with its fields.</summary>
        public FieldLayout FieldLayout
        {
            get { return m_FieldLayout; }
        }

        /// <summary>Calls a typed handler.</summary>
        protected override void InvokeEventHandler(Delegate genericHandler, object genericTarget)
        {
            ((EventHandler<FieldLayoutInitializedEventArgs>)genericHandler)(genericTarget, this);
        }
    }

    /// <summary>
    /// Raised when the selection of the grid changed.
    /// </summary>
    public class SelectedItemsChangedEventArgs : RoutedEventArgs
    {
        /// <summary>Calls a typed handler.</summary>
        protected override void InvokeEventHandler(Delegate genericHandler, object genericTarget)
        {
            ((EventHandler<SelectedItemsChangedEventArgs>)genericHandler)(genericTarget, this);
        }
    }

    /// <summary>
    /// One value being pasted into a cell.
    /// </summary>
    public class CellValueHolder
    {
        /// <summary>The value to paste; may be replaced before it is written.</summary>
        public object Value { get; set; }
    }

    /// <summary>
    /// Raised before values from the clipboard are pasted into cells.
    /// </summary>
    public class ClipboardPastingEventArgs : RoutedEventArgs
    {
        /// <summary>The values to paste.</summary>
        public IEnumerable<CellValueHolder> Values { get; }

        /// <summary>Calls a typed handler.</summary>
        protected override void InvokeEventHandler(Delegate genericHandler, object genericTarget)
        {
            ((EventHandler<ClipboardPastingEventArgs>)genericHandler)(genericTarget, this);
        }
    }

    /// <summary>
    /// Raised when a clipboard operation failed on a cell.
    /// </summary>
    public class ClipboardOperationErrorEventArgs : RoutedEventArgs
    {
        /// <summary>The cell the operation failed on.</summary>
        public Cell Cell { get; }

        /// <summary>The error.</summary>
        public Exception Exception { get; }

        /// <summary>Whether the grid shows the error to the user.</summary>
        public bool DisplayErrorMessage { get; set; }

        /// <summary>Calls a typed handler.</summary>
        protected override void InvokeEventHandler(Delegate genericHandler, object genericTarget)
        {
            ((EventHandler<ClipboardOperationErrorEventArgs>)genericHandler)(genericTarget, this);
        }
    }
}
