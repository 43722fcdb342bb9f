using System;

namespace BoardUtilities
{
    public class BoardIconMessage
    {
    }
}
