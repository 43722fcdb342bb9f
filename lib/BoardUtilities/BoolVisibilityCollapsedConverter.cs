using System;

namespace BoardUtilities
{
    public class BoolVisibilityCollapsedConverter
    {
    }
}
