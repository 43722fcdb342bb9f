using System;

namespace BoardSharedStructures
{
    public class HeaderBrushConfiguration
    {
    }
}
