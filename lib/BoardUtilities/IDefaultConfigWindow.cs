using System;

namespace BoardUtilities
{
    /// <summary>
    /// Marks a settings page that every control's settings window shows.
    /// </summary>
    public interface IDefaultConfigWindow
    {
    }
}
