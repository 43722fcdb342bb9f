using System;

namespace BoardUtilities
{
    public class ScreenRefreshingMessage
    {
    }
}
