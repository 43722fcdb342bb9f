using System;
using System.Windows.Controls;

namespace BoardUtilities
{
    /// <summary>
    /// One tile of a tile view: a header and the control shown in it.
    /// </summary>
    public class TileViewElement : HeaderedContentControl
    {
    }
}
