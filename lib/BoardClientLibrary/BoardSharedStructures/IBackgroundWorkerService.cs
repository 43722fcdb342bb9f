using System;

namespace BoardSharedStructures
{
    /// <summary>
    /// Runs work away from the user interface thread and reports back on it.
    /// </summary>
    public interface IBackgroundWorkerService
    {
        /// <summary>
        /// Runs <paramref name="work"/> in the background, then calls <paramref name="completed"/>
        /// with its result, or <paramref name="failed"/> with its exception, on the thread that
        /// started it.
        /// </summary>
        void Execute<TArg, TResult>(TArg argument, Func<TArg, TResult> work, Action<TResult> completed, Action<Exception> failed);
    }
}
