using System;

namespace BoardSilverlightSharedStructures
{
    /// <summary>
    /// How the work of a <see cref="BoardBackgroundWorker{TArg, TResult}"/> ended: its result, or the
    /// error that stopped it.
    /// </summary>
    public class RunWorkerCompletedEventArgs<T> : EventArgs
    {
        /// <summary>
        /// Creates the outcome of a run.
        /// </summary>
        public RunWorkerCompletedEventArgs(T result, Exception error)
        {
            Result = result;
            Error = error;
        }

        /// <summary>
        /// The result of the work; the default value when it failed.
        /// </summary>
        public T Result { get; private set; }

        /// <summary>
        /// The error that stopped the work; null when it succeeded.
        /// </summary>
        public Exception Error { get; private set; }
    }
}
