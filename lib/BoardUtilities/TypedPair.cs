using System;

namespace BoardUtilities
{
    public class TypedPair<TKey, TValue>
    {
    }
}
