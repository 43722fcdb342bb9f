using System;

namespace BoardUtilities
{
    public class CommandStack
    {
    }
}
