using System;
using System.Collections.Generic;

namespace BoardUtilities
{
    /// <summary>
    /// Undo and redo history of a page designer. <see cref="Enqueue"/> records a step after it
    /// has been done; <see cref="Undo"/> reverts the latest step and <see cref="Redo"/> applies
    /// again the latest step undone. Recording a new step forgets the steps undone.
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
        /// Records <paramref name="item"/>, a change just done. The latest step may absorb it (see
        /// <see cref="CommandItem.Merge"/>); a step that needs the stack cleared replaces the
        /// whole history. Either way the steps undone so far can no longer be redone.
        /// </summary>
        public void Enqueue(CommandItem item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }
            _redoStack.Clear();
            if (item.NeedsStackClearing)
            {
                _undoStack.Clear();
            }
            else if (_undoStack.Count > 0 && _undoStack[_undoStack.Count - 1].Merge(item))
            {
                return;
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
