using System;

namespace BoardSharedStructures
{
    public class EntityBlock
    {
    }
}
