using System;

namespace BoardUtilities
{
    /// <summary>
    /// Kind of a selection button of a map.
    /// </summary>
    public class SelectionButtonType
    {
    }
}
