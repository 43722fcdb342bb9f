using System;

namespace BoardUtilities
{
    public class ScreenTileConfiguration
    {
    }
}
