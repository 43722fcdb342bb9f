using System;

namespace BoardSharedStructures
{
    public class SecurityContext
    {
    }
}
