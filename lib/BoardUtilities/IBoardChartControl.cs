using System;

namespace BoardUtilities
{
    public interface IBoardChartControl
    {
    }
}
