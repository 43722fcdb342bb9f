using System;

namespace BoardSilverlightSharedStructures
{
    public class RunWorkerCompletedEventArgs<T> : EventArgs
    {
    }
}
