using System;

namespace BoardUtilities
{
    public interface ILayoutListener
    {
    }
}
