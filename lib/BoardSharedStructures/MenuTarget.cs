using System;

namespace BoardSharedStructures
{
    public class MenuTarget
    {
    }
}
