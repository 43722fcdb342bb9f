using System;
using System.Threading;
using System.Threading.Tasks;

namespace BoardSilverlightSharedStructures
{
    /// <summary>
    /// Runs a piece of work (typically a server call) off the calling thread and reports its end on
    /// the calling thread: <see cref="RunWorkerCompleted"/> with the result when it succeeds,
    /// <see cref="RunWorkerFailed"/> with the error when it throws.
    /// </summary>
    public class BoardBackgroundWorker<TArg, TResult>
    {
        /// <summary>
        /// The work; the handler sets the result on its arguments.
        /// </summary>
        public event EventHandler<DoWorkEventArgs<TArg, TResult>> DoWork;

        /// <summary>
        /// Raised on the starting thread when the work succeeded.
        /// </summary>
        public event EventHandler<RunWorkerCompletedEventArgs<TResult>> RunWorkerCompleted;

        /// <summary>
        /// Raised on the starting thread when the work threw.
        /// </summary>
        public event EventHandler<RunWorkerCompletedEventArgs<TResult>> RunWorkerFailed;

        /// <summary>
        /// True while the work runs; a second start is refused meanwhile.
        /// </summary>
        private bool IsBusy { get; set; }

        /// <summary>
        /// Starts the work with no argument.
        /// </summary>
        public void RunWorkerAsync()
        {
            RunWorkerAsync(default(TArg));
        }

        /// <summary>
        /// Starts the work on the thread pool; its end is reported on the calling thread's
        /// synchronization context (or on the pool when there is none).
        /// </summary>
        public void RunWorkerAsync(TArg argument)
        {
            if (IsBusy)
            {
                throw new InvalidOperationException("The worker is already running.");
            }
            IsBusy = true;
            SynchronizationContext context = SynchronizationContext.Current;
            Task.Factory.StartNew(() => Execute(argument)).ContinueWith(done =>
            {
                var outcome = done.Result;
                if (context != null)
                {
                    context.Post(state => Report(outcome), null);
                }
                else
                {
                    Report(outcome);
                }
            }, TaskScheduler.Default);
        }

        /// <summary>
        /// Runs the work on the calling thread and reports its end before returning.
        /// </summary>
        public void RunWorkerSync()
        {
            if (IsBusy)
            {
                throw new InvalidOperationException("The worker is already running.");
            }
            IsBusy = true;
            Report(Execute(default(TArg)));
        }

        private Tuple<TResult, Exception> Execute(TArg argument)
        {
            var args = new DoWorkEventArgs<TArg, TResult>(argument);
            try
            {
                var handler = DoWork;
                if (handler != null)
                {
                    handler(this, args);
                }
                return new Tuple<TResult, Exception>(args.Result, null);
            }
            catch (Exception ex)
            {
                return new Tuple<TResult, Exception>(default(TResult), ex);
            }
        }

        private void Report(Tuple<TResult, Exception> outcome)
        {
            IsBusy = false;
            var args = new RunWorkerCompletedEventArgs<TResult>(outcome.Item1, outcome.Item2);
            var handler = outcome.Item2 == null ? RunWorkerCompleted : RunWorkerFailed;
            if (handler != null)
            {
                handler(this, args);
            }
        }
    }
}
