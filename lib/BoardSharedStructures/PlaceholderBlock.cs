using System;

namespace BoardSharedStructures
{
    public class PlaceholderBlock
    {
    }
}
