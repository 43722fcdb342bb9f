using System;

namespace BoardUtilities
{
    public class NexelConfiguration
    {
    }
}
