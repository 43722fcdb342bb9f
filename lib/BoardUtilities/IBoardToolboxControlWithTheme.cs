using System;

namespace BoardUtilities
{
    /// <summary>
    /// Marks a toolbox control whose look can be set by applying a theme.
    /// </summary>
    public interface IBoardToolboxControlWithTheme
    {
    }
}
