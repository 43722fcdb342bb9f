using System;

namespace BoardUtilities
{
    public interface ITimeBarEntityProperties
    {
    }
}
