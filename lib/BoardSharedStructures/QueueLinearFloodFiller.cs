using System;

namespace BoardSharedStructures
{
    public class QueueLinearFloodFiller
    {
    }
}
