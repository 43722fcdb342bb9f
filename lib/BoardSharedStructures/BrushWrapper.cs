using System;

namespace BoardSharedStructures
{
    public class BrushWrapper
    {
    }
}
