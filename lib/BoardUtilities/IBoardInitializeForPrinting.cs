using System;

namespace BoardUtilities
{
    public interface IBoardInitializeForPrinting
    {
    }
}
