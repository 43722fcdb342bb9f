using System;

namespace BoardUtilities
{
    /// <summary>
    /// Marks a toolbox control that has no settings window.
    /// </summary>
    public interface IControlWithoutSettings
    {
    }
}
