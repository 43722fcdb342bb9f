using System;

namespace BoardSharedStructures
{
    public interface IToolBoxUtils
    {
    }
}
