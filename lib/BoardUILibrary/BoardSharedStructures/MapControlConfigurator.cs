using System;

namespace BoardSharedStructures
{
    public class MapControlConfigurator
    {
    }
}
