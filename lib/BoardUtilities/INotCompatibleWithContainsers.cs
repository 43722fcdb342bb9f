using System;

namespace BoardUtilities
{
    public interface INotCompatibleWithContainsers
    {
    }
}
