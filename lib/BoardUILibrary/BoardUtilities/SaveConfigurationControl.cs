using System;

namespace BoardUtilities
{
    public class SaveConfigurationControl
    {
    }
}
