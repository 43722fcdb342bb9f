using System;

namespace BoardSharedStructures
{
    public class DeepestEntityPaCProvider
    {
    }
}
