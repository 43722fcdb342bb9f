using System;

namespace BoardSharedStructures
{
    public static class ServiceLocator
    {
    }
}
