using System;

namespace BoardSharedStructures
{
    public class MapLayoutOptions
    {
    }
}
