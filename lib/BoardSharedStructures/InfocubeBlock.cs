using System;

namespace BoardSharedStructures
{
    public class InfocubeBlock
    {
    }
}
