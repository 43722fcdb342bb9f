using System;

namespace BoardSharedStructures
{
    public interface IBoardDataViewTable
    {
    }
}
