using System;

namespace BoardSharedStructures
{
    public interface IDataDictionaryUtils
    {
    }
}
