using System;

namespace BoardSharedStructures
{
    public class Capsule
    {
    }
}
