using System;

namespace BoardSharedStructures
{
    public class MapLayout
    {
    }
}
