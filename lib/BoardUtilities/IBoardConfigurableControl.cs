using System;

namespace BoardUtilities
{
    public interface IBoardConfigurableControl
    {
    }
}
