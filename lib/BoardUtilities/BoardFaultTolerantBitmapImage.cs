using System;

namespace BoardUtilities
{
    public class BoardFaultTolerantBitmapImage
    {
    }
}
