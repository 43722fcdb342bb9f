using System;

namespace BoardUtilities
{
    public interface INotMaximizable
    {
    }
}
