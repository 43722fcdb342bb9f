using System;

namespace BoardSilverlightSharedStructures
{
    public interface IVisitableItem
    {
    }
}
