using System;

namespace BoardUtilities
{
    /// <summary>
    /// Marks a chart control.
    /// </summary>
    public interface IBoardChartControl
    {
    }
}
