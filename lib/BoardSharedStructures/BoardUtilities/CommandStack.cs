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

        /// <summary>
        /// Creates the history of <paramref name="pageDesigner"/>.
        /// </summary>
        public CommandStack(IBoardPageDesigner pageDesigner)
        {
            PageDesigner = pageDesigner;
        }

        /// <summary>
        /// The designer whose changes are recorded.
        /// </summary>
        public IBoardPageDesigner PageDesigner { get; private set; }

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
        /// undone so far are dropped and can no longer be redone.
        /// </summary>
        public void Enqueue(CommandItem item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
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
            item.Undo();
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
            item.Redo();
            _undoStack.Add(item);
        }
    }
}
