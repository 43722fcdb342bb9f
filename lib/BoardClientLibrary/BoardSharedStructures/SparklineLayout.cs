using System;

namespace BoardSharedStructures
{
    public class SparklineLayout
    {
    }
}
