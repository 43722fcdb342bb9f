using System;

namespace BoardUtilities
{
    public interface IDrillableControl
    {
    }
}
