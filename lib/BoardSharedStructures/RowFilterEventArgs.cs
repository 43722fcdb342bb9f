using System;

namespace BoardSharedStructures
{
    public class RowFilterEventArgs : EventArgs
    {
    }
}
