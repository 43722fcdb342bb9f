using System;

namespace BoardUtilities
{
    public class BoardBitmapImage
    {
    }
}
