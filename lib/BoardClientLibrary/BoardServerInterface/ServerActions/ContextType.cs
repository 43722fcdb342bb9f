using System;

namespace BoardServerInterface.ServerActions
{
    /// <summary>
    /// Where a server action comes from.
    /// </summary>
    public enum ContextType
    {
        Screen,
        Viewer,
        BoardSelectorControlWindow,
    }
}
