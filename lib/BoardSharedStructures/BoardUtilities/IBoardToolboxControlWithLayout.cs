using System;

namespace BoardUtilities
{
    public interface IBoardToolboxControlWithLayout
    {
    }
}
