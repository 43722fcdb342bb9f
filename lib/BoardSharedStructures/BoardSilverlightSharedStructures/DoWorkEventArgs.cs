using System;

namespace BoardSilverlightSharedStructures
{
    public class DoWorkEventArgs<TArg, TResult> : EventArgs
    {
    }
}
