using System;

namespace BoardUtilities
{
    /// <summary>
    /// Marks a control that reloads its content when the screen is refreshed, although it has
    /// no layout.
    /// </summary>
    public interface IRefreshableControl
    {
    }
}
