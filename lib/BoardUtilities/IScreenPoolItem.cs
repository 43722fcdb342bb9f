using System;

namespace BoardUtilities
{
    public interface IScreenPoolItem
    {
    }
}
