using System;

namespace BoardUtilities
{
    public interface IBoardToolboxControlWithTheme
    {
    }
}
