using System;

namespace BoardUtilities
{
    public class Theme
    {
    }
}
