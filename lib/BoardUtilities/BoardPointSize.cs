using System;

namespace BoardUtilities
{
    public class BoardPointSize
    {
    }
}
