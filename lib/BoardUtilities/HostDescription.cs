using System;

namespace BoardUtilities
{
    public class HostDescription
    {
    }
}
