using System;

namespace BoardSharedStructures
{
    public class ClientSettings
    {
    }
}
