using System;

namespace BoardUtilities
{
    public class BoolVisibilityConverter
    {
    }
}
