using System;

namespace BoardUtilities
{
    public enum GaugeType
    {
        MultyAlarmGauge,
        MultyVarcoStdGauge,
        Standard4,
        Standard5,
        WPFStdGauge,
        Yaw,
        Roll,
        GAUGE1,
        GAUGE2,
        GAUGE3,
        Gauge4,
        Gauge5,
        Size1Gauge1,
        VerticalGauge1,
    }
}
