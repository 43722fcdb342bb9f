using System;

namespace BoardUtilities
{
    public class GenericSerializableHashtable<TKey, TValue>
    {
    }
}
