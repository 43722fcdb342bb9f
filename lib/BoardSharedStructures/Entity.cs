using System;

namespace BoardSharedStructures
{
    public class Entity
    {
    }
}
