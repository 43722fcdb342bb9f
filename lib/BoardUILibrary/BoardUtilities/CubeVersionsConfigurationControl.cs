using System;

namespace BoardUtilities
{
    public class CubeVersionsConfigurationControl
    {
    }
}
