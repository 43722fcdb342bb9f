using System;

namespace BoardUtilities
{
    public interface ITunerControl
    {
    }
}
