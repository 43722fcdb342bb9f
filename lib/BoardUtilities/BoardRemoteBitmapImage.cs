using System;

namespace BoardUtilities
{
    public class BoardRemoteBitmapImage
    {
    }
}
