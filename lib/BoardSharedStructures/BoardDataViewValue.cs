using System;

namespace BoardSharedStructures
{
    public class BoardDataViewValue
    {
    }
}
