using System;

namespace BoardUtilities
{
    public interface INewChartExtendedAxes
    {
    }
}
