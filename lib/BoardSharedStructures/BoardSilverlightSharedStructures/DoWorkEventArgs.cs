using System;

namespace BoardSilverlightSharedStructures
{
    /// <summary>
    /// The work of a <see cref="BoardBackgroundWorker{TArg, TResult}"/>: the argument it was started
    /// with, and the result the handler sets.
    /// </summary>
    public class DoWorkEventArgs<TArg, TResult> : EventArgs
    {
        /// <summary>
        /// Creates the arguments of a run.
        /// </summary>
        public DoWorkEventArgs(TArg argument)
        {
            Argument = argument;
        }

        /// <summary>
        /// The argument the worker was started with.
        /// </summary>
        public TArg Argument { get; private set; }

        /// <summary>
        /// The result of the work, set by the handler.
        /// </summary>
        public TResult Result { get; set; }
    }
}
