using System;

namespace BoardUtilities
{
    public class BoardResourceImage
    {
    }
}
