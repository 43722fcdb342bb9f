using System;

namespace BoardUtilities
{
    public interface IBoardBaseContainerControl
    {
    }
}
