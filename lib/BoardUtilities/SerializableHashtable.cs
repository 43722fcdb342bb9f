using System;

namespace BoardUtilities
{
    public class SerializableHashtable
    {
    }
}
