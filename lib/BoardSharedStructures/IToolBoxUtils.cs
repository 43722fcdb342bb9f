using System;

namespace BoardSharedStructures
{
    /// <summary>
    /// Loads the definition of the designer's toolbox.
    /// </summary>
    public interface IToolBoxUtils
    {
    }
}
