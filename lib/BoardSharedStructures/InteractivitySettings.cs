using System;

namespace BoardSharedStructures
{
    public class InteractivitySettings
    {
    }
}
