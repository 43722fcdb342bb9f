using System;

namespace BoardUILibrary
{
    public class TileViewBaseControl
    {
    }
}
