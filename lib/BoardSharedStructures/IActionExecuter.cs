using System;

namespace BoardSharedStructures
{
    public interface IActionExecuter
    {
        /// <summary>
        /// Carries out the action of a menu entry, given the identifier of the entry.
        /// </summary>
        void Execute(string actionId);
    }
}
