/*
 * Names the gauge models a cockpit control can take, as a plain enum whose members have no
 * explicit values.
 */
using System;

namespace BoardUtilities
{
    /// <summary>
    /// Gauge models of the cockpit.
    /// </summary>
    public enum GaugeType
    {
        /// <summary>
        /// Each member is numbered by its position from zero, so MultyAlarmGauge is 0 and
        /// VerticalGauge2 is 26; inserting or reordering members changes the number of every member
        /// after it.
        /// </summary>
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
        CircleAlert,
        FULLGAUGE4,
        FULLGAUGE5,
        HALFGAUGE1,
        HALFGAUGE1SIZE1,
        HALFGAUGE2,
        HALFGAUGE3,
        HALFGAUGE4,
        HALFGAUGE5,
        HorizontalGauge1,
        HorizontalGauge2,
        RectangleAlert,
        VerticalGauge2,
    }
}
