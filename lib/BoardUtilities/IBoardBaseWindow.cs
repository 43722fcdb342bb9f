using System;

namespace BoardUtilities
{
    public interface IBoardBaseWindow
    {
    }
}
