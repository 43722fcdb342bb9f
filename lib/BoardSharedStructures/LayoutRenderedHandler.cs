using System;

namespace BoardSharedStructures
{
    public class LayoutRenderedHandler
    {
    }
}
