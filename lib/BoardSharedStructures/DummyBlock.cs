using System;

namespace BoardSharedStructures
{
    public class DummyBlock
    {
    }
}
