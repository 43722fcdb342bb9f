using System;

namespace BoardSilverlightSharedStructures
{
    public interface IBoardDataViewControl
    {
    }
}
