using System;

namespace BoardUtilities
{
    public class ControlConfigurationProperties
    {
    }
}
