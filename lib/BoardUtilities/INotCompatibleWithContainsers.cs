using System;

namespace BoardUtilities
{
    /// <summary>
    /// Marks a control that cannot be placed inside a container.
    /// </summary>
    public interface INotCompatibleWithContainsers
    {
    }
}
