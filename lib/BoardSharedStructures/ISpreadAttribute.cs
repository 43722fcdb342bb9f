using System;

namespace BoardSharedStructures
{
    public interface ISpreadAttribute
    {
    }
}
