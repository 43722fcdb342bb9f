using System;

namespace BoardSharedStructures
{
    public class MapObjectInfo
    {
    }
}
