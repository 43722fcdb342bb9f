using System;

namespace BoardUtilities
{
    public class CommandItem
    {
    }
}
