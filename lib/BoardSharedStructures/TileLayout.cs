using System;

namespace BoardSharedStructures
{
    public class TileLayout
    {
    }
}
