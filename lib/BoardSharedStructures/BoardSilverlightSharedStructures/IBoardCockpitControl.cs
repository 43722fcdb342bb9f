using System;

namespace BoardSilverlightSharedStructures
{
    public interface IBoardCockpitControl
    {
    }
}
