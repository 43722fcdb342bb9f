using System;

namespace BoardUtilities
{
    public class WaitControl
    {
    }
}
