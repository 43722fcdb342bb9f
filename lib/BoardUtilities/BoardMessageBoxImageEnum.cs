using System;

namespace BoardUtilities
{
    public enum BoardMessageBoxImageEnum
    {
        Warning,
        Exclamation,
        Information,
    }
}
