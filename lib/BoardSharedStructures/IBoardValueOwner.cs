using System;

namespace BoardSharedStructures
{
    public interface IBoardValueOwner
    {
    }
}
