using System;

namespace BoardSharedStructures
{
    public class PointAndClickItem
    {
    }
}
