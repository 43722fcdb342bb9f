using System;

namespace BoardSharedStructures
{
    public interface IIntervalFormatterProvider
    {
    }
}
