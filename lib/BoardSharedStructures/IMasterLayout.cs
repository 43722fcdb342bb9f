using System;

namespace BoardSharedStructures
{
    public interface IMasterLayout
    {
    }
}
