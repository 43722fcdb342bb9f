using System;

namespace BoardSilverlightSharedStructures
{
    public interface IBoardTable<T>
    {
    }
}
