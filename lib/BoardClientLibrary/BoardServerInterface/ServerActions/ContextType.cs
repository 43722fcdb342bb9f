using System;

namespace BoardServerInterface.ServerActions
{
    public enum ContextType
    {
        BoardSelectorControlWindow,
        Viewer,
    }
}
