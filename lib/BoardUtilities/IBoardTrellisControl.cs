using System;

namespace BoardUtilities
{
    public interface IBoardTrellisControl
    {
    }
}
