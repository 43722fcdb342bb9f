using System;

namespace BoardUtilities
{
    public class TileViewElement
    {
    }
}
