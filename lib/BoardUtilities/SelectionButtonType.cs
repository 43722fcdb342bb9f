using System;

namespace BoardUtilities
{
    public class SelectionButtonType
    {
    }
}
