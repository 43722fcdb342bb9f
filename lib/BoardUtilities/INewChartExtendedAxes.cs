using System;

namespace BoardUtilities
{
    /// <summary>
    /// Marks the settings page of the extra axes of a chart.
    /// </summary>
    public interface INewChartExtendedAxes
    {
    }
}
