using System;

namespace BoardSharedStructures
{
    /// <summary>
    /// Carries out the actions of the entries of a navigation menu.
    /// </summary>
    public interface IActionExecuter
    {
        /// <summary>
        /// Carries out the action of a menu entry, given the identifier of the entry.
        /// </summary>
        void Execute(string actionId);
    }
}
