using System;

namespace BoardSharedStructures
{
    public class BrushWrapperEnumerator
    {
    }
}
