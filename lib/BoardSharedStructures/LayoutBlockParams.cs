using System;

namespace BoardSharedStructures
{
    public class LayoutBlockParams
    {
    }
}
