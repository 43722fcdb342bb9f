using System;

namespace BoardSharedStructures
{
    public class ClientFilters
    {
    }
}
