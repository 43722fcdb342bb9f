using System;

namespace BoardUtilities
{
    public interface IControlWithoutSettings
    {
    }
}
