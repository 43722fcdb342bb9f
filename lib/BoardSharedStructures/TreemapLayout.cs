using System;

namespace BoardSharedStructures
{
    public class TreemapLayout
    {
    }
}
