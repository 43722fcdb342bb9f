using System;

namespace BoardUtilities
{
    public class BlocksWidthConfiguratorControl
    {
    }
}
