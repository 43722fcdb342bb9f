using BoardUtilities;

namespace BoardSharedStructures
{
    /// <summary>
    /// Handles the notification of a control whose layout has been drawn (or has failed).
    /// </summary>
    public delegate void LayoutRenderedHandler(IBoardToolboxControlWithLayout control);
}
