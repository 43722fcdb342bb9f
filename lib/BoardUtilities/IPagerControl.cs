using System;

namespace BoardUtilities
{
    public interface IPagerControl
    {
    }
}
