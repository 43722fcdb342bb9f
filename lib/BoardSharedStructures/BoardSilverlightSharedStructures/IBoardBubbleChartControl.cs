using System;

namespace BoardSilverlightSharedStructures
{
    /// <summary>
    /// A bubble chart control.
    /// </summary>
    public interface IBoardBubbleChartControl
    {
    }
}
