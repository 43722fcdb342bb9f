using System;

namespace BoardSharedStructures
{
    public class AlgorithmBlockPaCProvider
    {
    }
}
