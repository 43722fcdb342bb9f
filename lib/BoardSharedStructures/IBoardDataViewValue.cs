using System;

namespace BoardSharedStructures
{
    public interface IBoardDataViewValue
    {
    }
}
