using System;

namespace BoardUtilities
{
    public enum AlertTypeEnum
    {
        None,
        TotalAndNegative,
        NoAlert,
        Circle,
        Total,
        Foreground,
        Background,
        Everything,
        Note,
        Visible,
        UseLastGoodValueOrValue,
        Thermometer,
        Numeric,
    }
}
