using System;

namespace BoardSharedStructures
{
    public enum CubeAccessMode
    {
    }
}
