using System;
using System.Collections.Generic;

namespace BoardUtilities
{
    /// <summary>
    /// Undo and redo history of a page designer. <see cref="Enqueue"/> records a step after it
    /// has been done; <see cref="Undo"/> reverts the latest step and <see cref="Redo"/> applies
    /// again the latest step undone. Steps find their controls by ID, so undone steps can still be
    /// redone after other edits; only a step that needs the stack cleared (one that removed
    /// controls) makes the undone steps impossible to redo.
    /// </summary>
    public class CommandStack
    {
        private readonly List<CommandItem> _undoStack = new List<CommandItem>();
        private readonly Stack<CommandItem> _redoStack = new Stack<CommandItem>();
        private bool _replaying;

        // Taken and held as object: the designer's interface extends WPF's IInputElement, and
        // the history itself, which needs no WPF, is then created and run where WPF is not there.
        private readonly object _pageDesigner;

        /// <summary>
        /// Creates the history of <paramref name="pageDesigner"/>, an
        /// <see cref="IBoardPageDesigner"/>.
        /// </summary>
        public CommandStack(object pageDesigner)
        {
            _pageDesigner = pageDesigner;
        }

        /// <summary>
        /// The designer whose changes are recorded.
        /// </summary>
        public IBoardPageDesigner PageDesigner
        {
            get { return (IBoardPageDesigner)_pageDesigner; }
        }

        /// <summary>
        /// Whether there is a step to undo.
        /// </summary>
        public bool CanUndo
        {
            get { return _undoStack.Count > 0; }
        }

        /// <summary>
        /// Whether there is an undone step to redo.
        /// </summary>
        public bool CanRedo
        {
            get { return _redoStack.Count > 0; }
        }

        /// <summary>
        /// Records <paramref name="item"/>, a change just done. Every recorded step, the newest
        /// first, is offered the new one (see <see cref="CommandItem.Merge"/>): a step may update
        /// itself from it, and the first that absorbs it ends the recording. Otherwise the step is
        /// added on top. When <see cref="CommandItem.NeedsStackClearing"/> is true, the steps
        /// undone so far are dropped and can no longer be redone. A step that an undo or a redo
        /// causes is not recorded.
        /// </summary>
        public void Enqueue(CommandItem item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }
            if (_replaying)
            {
                return;
            }
            if (item.NeedsStackClearing)
            {
                _redoStack.Clear();
            }
            for (int i = _undoStack.Count - 1; i >= 0; i--)
            {
                if (_undoStack[i].Merge(item))
                {
                    return;
                }
            }
            _undoStack.Add(item);
        }

        /// <summary>
        /// Reverts the latest recorded step; nothing happens when there is none.
        /// </summary>
        public void Undo()
        {
            if (!CanUndo)
            {
                return;
            }
            CommandItem item = _undoStack[_undoStack.Count - 1];
            _undoStack.RemoveAt(_undoStack.Count - 1);
            Replay(item.Undo);
            _redoStack.Push(item);
        }

        /// <summary>
        /// Applies again the latest undone step; nothing happens when there is none.
        /// </summary>
        public void Redo()
        {
            if (!CanRedo)
            {
                return;
            }
            CommandItem item = _redoStack.Pop();
            Replay(item.Redo);
            _undoStack.Add(item);
        }

        private void Replay(Action step)
        {
            _replaying = true;
            try
            {
                step();
            }
            finally
            {
                _replaying = false;
            }
        }
    }
}
