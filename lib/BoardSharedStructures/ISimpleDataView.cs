using System;

namespace BoardSharedStructures
{
    public interface ISimpleDataView
    {
    }
}
