using System;

namespace BoardSilverlightSharedStructures
{
    /// <summary>
    /// A cockpit control.
    /// </summary>
    public interface IBoardCockpitControl
    {
    }
}
