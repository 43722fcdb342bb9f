using System;

namespace BoardSharedStructures
{
    public class Entities
    {
    }
}
