using System;

namespace BoardSharedStructures
{
    public class BLOBPointer
    {
    }
}
