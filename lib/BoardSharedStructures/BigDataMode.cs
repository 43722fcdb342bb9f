using System;

namespace BoardSharedStructures
{
    public enum BigDataMode
    {
    }
}
