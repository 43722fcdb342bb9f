using System;

namespace BoardUtilities
{
    /// <summary>
    /// Marks a control that cannot be shown maximized.
    /// </summary>
    public interface INotMaximizable
    {
    }
}
