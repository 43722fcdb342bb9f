using System;

namespace BoardSharedStructures
{
    public class ServerActions
    {
    }
}
