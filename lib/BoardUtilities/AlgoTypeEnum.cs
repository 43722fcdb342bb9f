using System;

namespace BoardUtilities
{
    public enum AlgoTypeEnum
    {
        Text,
        Boolean,
        Date,
        Image,
    }
}
