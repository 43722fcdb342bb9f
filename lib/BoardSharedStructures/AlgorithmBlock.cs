using System;

namespace BoardSharedStructures
{
    public class AlgorithmBlock
    {
    }
}
