using System;

namespace BoardSharedStructures
{
    public static class ClientFiltersExtensions
    {
    }
}
