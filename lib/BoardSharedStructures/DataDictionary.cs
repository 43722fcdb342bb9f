using System;

namespace BoardSharedStructures
{
    public class DataDictionary
    {
    }
}
