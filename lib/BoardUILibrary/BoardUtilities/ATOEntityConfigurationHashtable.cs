using System;

namespace BoardUtilities
{
    public class ATOEntityConfigurationHashtable
    {
    }
}
