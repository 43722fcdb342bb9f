using System;

namespace BoardUtilities
{
    /// <summary>
    /// How an alert on a value is shown.
    /// </summary>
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
        Arrow,

        /// <summary>
        /// Same as <see cref="None"/>.
        /// </summary>
        NONE = None,
    }
}
