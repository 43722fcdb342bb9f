using System;

namespace BoardSharedStructures
{
    public class ItemsGenerationSimpleStrategy
    {
    }
}
