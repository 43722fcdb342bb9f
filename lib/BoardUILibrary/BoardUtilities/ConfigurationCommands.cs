using System;

namespace BoardUtilities
{
    public class ConfigurationCommands
    {
    }
}
