using System;

namespace BoardSharedStructures
{
    public static class RangeFinderUtils
    {
    }
}
