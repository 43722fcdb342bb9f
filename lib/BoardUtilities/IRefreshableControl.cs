using System;

namespace BoardUtilities
{
    public interface IRefreshableControl
    {
    }
}
