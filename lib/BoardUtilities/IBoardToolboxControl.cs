using System;

namespace BoardUtilities
{
    public interface IBoardToolboxControl
    {
    }
}
