using System;

namespace BoardSilverlightSharedStructures
{
    public class BoardBackgroundWorker<TArg, TResult>
    {
    }
}
