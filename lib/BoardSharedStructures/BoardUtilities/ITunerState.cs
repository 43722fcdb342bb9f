using System;

namespace BoardUtilities
{
    public interface ITunerState
    {
    }
}
