using System;

namespace BoardUtilities
{
    public class BoardChartTypeGrouped
    {
    }
}
