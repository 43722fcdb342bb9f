using System;
using BoardUtilities;

namespace BoardSharedStructures
{
    /// <summary>
    /// Handles a control whose layout was drawn (or failed to be).
    /// </summary>
    public delegate void LayoutRenderedHandler(IBoardToolboxControlWithLayout control);
}
