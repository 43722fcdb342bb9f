using System;

namespace BoardSharedStructures
{
    public class Environment
    {
    }
}
