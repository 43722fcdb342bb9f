using System;

namespace BoardUtilities
{
    public interface IBoardContext
    {
    }
}
