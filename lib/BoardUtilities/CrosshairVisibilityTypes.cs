using System;

namespace BoardUtilities
{
    public enum CrosshairVisibilityTypes
    {
        None,
        Horizontal,
        Vertical,
        Both,
    }
}
