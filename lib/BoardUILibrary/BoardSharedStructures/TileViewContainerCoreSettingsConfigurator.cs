using System;

namespace BoardSharedStructures
{
    public class TileViewContainerCoreSettingsConfigurator
    {
    }
}
