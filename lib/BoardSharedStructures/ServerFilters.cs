using System;

namespace BoardSharedStructures
{
    public class ServerFilters
    {
    }
}
