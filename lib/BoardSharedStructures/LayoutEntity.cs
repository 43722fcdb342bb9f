using System;

namespace BoardSharedStructures
{
    public class LayoutEntity
    {
    }
}
