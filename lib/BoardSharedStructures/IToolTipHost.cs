using System;

namespace BoardSharedStructures
{
    public interface IToolTipHost
    {
    }
}
