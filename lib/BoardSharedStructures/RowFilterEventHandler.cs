using System;

namespace BoardSharedStructures
{
    public class RowFilterEventHandler
    {
    }
}
