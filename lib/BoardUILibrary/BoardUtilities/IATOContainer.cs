using System;

namespace BoardUtilities
{
    public interface IATOContainer
    {
    }
}
