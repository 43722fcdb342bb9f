using System;

namespace BoardSharedStructures
{
    public enum AlgorithmType
    {
        ImageFromValues,
        BinaryImage,
    }
}
