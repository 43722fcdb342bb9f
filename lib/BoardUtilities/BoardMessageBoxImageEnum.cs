using System;

namespace BoardUtilities
{
    /// <summary>
    /// Icon of a product message or notification.
    /// </summary>
    public enum BoardMessageBoxImageEnum
    {
        Warning,
        Exclamation,
        Information,
    }
}
