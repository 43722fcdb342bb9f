using System;

namespace BoardUtilities
{
    public interface ISelectorControl
    {
    }
}
