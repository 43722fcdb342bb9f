using System;

namespace BoardSharedStructures
{
    public class Block
    {
    }
}
