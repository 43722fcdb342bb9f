using System;

namespace BoardUtilities
{
    /// <summary>
    /// Type of the result of an algorithm block.
    /// </summary>
    public enum AlgoTypeEnum
    {
        Text,
        Boolean,
        Date,
        Image,
    }
}
