using System;

namespace BoardUtilities
{
    /// <summary>
    /// Marks a control that keeps its own undo and redo history.
    /// </summary>
    public interface IUndoRedo
    {
    }
}
